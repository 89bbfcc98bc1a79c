/*
 * Null-object version of IStat. Its type is StatType.NONE, both values read as zero, modifier
 * calls do nothing, and every observable completes at once without emitting a value.
 */
using UnityEngine;
using UniRx;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaltanix.RPG.Stats
{
	public class NullStat :  IStat
	{
		/// <summary>
		/// The constructor is internal, so only code in the same assembly can create one.
		/// </summary>
		internal NullStat(){}

		public StatType Type { get { return StatType.NONE; } }

		public  float GetBaseValue(){ return 0;}
		public  float GetCurrentValue(){ return 0;}
		public  void AddModifier(StatModifier modifier){}
		public  void DeleteModifier(StatModifier modifier){}
		public  void ClearModifiers(){}

		public IObservable<float> OnValueDecreased(){ return Observable.Empty<float>();}
		public IObservable<float> SubscribeOnValueChange(){ return Observable.Empty<float>();}
		public IObservable<float> Where(Func<float,bool> predicate){ return Observable.Empty<float>();}
	}
}
