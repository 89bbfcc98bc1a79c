using System;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// A value of one StatType: a base value plus the modifiers applied to it, observable as it
	/// changes.
	/// </summary>
	public interface IStat
	{
		StatType Type { get; }

		float GetBaseValue();
		float GetCurrentValue();
		void AddModifier(StatModifier modifier);
		void DeleteModifier(StatModifier modifier);
		void ClearModifiers();

		IObservable<float> OnValueDecreased();
		IObservable<float> SubscribeOnValueChange();
		IObservable<float> Where(Func<float,bool> predicate);
	}
}
