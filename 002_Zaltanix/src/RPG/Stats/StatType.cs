using Zaltanix.Lang;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// String-named pseudo-enum of stat types; a game defines its own values beside NONE.
	/// </summary>
	public class StatType : EnumBaseType
	{
		public StatType(string name) : base(name) {}

		public static readonly StatType NONE = new StatType("NONE");
	}
}
