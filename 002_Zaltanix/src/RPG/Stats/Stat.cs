using System;
using System.Collections.Generic;
using UniRx;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// A stat whose current value is its base value plus the values of its modifiers.
	/// </summary>
	public class Stat : IStat
	{
		public static readonly IStat NullStat = new NullStat();

		float baseValue;
		List<StatModifier> modifiers = new List<StatModifier>();
		ReactiveProperty<float> currentValue = new ReactiveProperty<float>();
		Subject<float> valueDecreased = new Subject<float>();

		public Stat(StatType type, float baseValue)
		{
			Type = type;
			this.baseValue = baseValue;
			currentValue.Value = baseValue;
		}

		public StatType Type { get; private set; }

		public float GetBaseValue(){ return baseValue;}
		public float GetCurrentValue(){ return currentValue.Value;}

		public void AddModifier(StatModifier modifier)
		{
			modifiers.Add(modifier);
			Refresh();
		}

		public void DeleteModifier(StatModifier modifier)
		{
			if(modifiers.Remove(modifier))
			{
				Refresh();
			}
		}

		public void ClearModifiers()
		{
			modifiers.Clear();
			Refresh();
		}

		/// <summary>
		/// Emits the new value each time it falls.
		/// </summary>
		public IObservable<float> OnValueDecreased(){ return valueDecreased;}

		/// <summary>
		/// Emits the current value on subscription, then every change.
		/// </summary>
		public IObservable<float> SubscribeOnValueChange(){ return currentValue;}

		public IObservable<float> Where(Func<float,bool> predicate){ return currentValue.Where(predicate);}

		void Refresh()
		{
			float value = baseValue;
			foreach(StatModifier m in modifiers)
			{
				value += m.value;
			}

			float previous = currentValue.Value;
			currentValue.Value = value;
			if(value < previous)
			{
				valueDecreased.OnNext(value);
			}
		}
	}
}
