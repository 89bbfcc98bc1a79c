namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// An amount added to the current value of the stat of its type while the modifier is applied.
	/// </summary>
	public class StatModifier
	{
		public StatType type;
		public float value;

		public StatModifier(StatType type, float value)
		{
			this.type = type;
			this.value = value;
		}
	}
}
