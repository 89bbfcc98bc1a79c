/*
 * Holds at most one IStat per StatType and routes each modifier to the stat whose type matches the
 * modifier's type. A lookup of a missing type returns the shared Stat.NullStat instead of null.
 * Modifier calls for a missing type are dropped.
 */
using System.Collections;
using UnityEngine;
using UniRx;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaltanix.RPG.Stats
{
	public class StatsCollection : IEnumerable<IStat>
	{
		Dictionary<StatType, IStat> stats;
	
		public StatsCollection(params IStat[] stats) : this(new List<IStat>(stats)){}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if two stats here share a type, while AddStat
		/// replaces the earlier stat.
		/// </summary>
		public StatsCollection(List<IStat> stats)
		{
			this.stats = new Dictionary<StatType, IStat>();

			foreach(IStat stat in stats)
			{
				this.stats.Add(stat.Type, stat);
			}
		}

		public void AddStats(params IStat[] stats)
		{
			foreach(IStat stat in stats)
			{
				AddStat(stat);
			}
		}

		public void AddStat(IStat stat)
		{
			if(!this.stats.ContainsKey(stat.Type))
			{
				this.stats.Add(stat.Type, stat);
			}else{
				this.stats[stat.Type] = stat;
			}
		}

		public IStat GetStat(StatType statType)
		{
			IStat stat = Stat.NullStat;

			// TryGetValue writes null into stat on a miss, so the fallback has to be assigned
			// again after the call.
			if(!this.stats.TryGetValue(statType, out stat)) stat = Stat.NullStat;

			return stat;
		}

		public bool HasStat(StatType statType)
		{
			if(stats.ContainsKey(statType))
			{
				return true;
			}

			return false;
		}

		public void AddModifier(StatModifier modifier)
		{
			IStat stat = null;

			// A modifier whose type has no stat in the collection is ignored without error, and
			// removal works the same way.
			if(this.stats.TryGetValue(modifier.type, out stat))
			{
				stat.AddModifier(modifier);
			}
		}

		public void AddModifierList(IEnumerable<StatModifier> modifiers)
		{
			foreach(StatModifier m in modifiers)
			{
				this.AddModifier(m);
			}
		}

		public void RemoveModifier(StatModifier modifier)
		{
			IStat stat = null;

			if(this.stats.TryGetValue(modifier.type, out stat))
			{
				stat.DeleteModifier(modifier);
			}
		}

		public void RemoveModifierList(IEnumerable<StatModifier> modifiers)
		{
			foreach(StatModifier m in modifiers)
			{
				this.RemoveModifier(m);
			}
		}

		public void RemoveModifierList(params StatModifier[] modifiers)
		{
			this.RemoveModifierList((IEnumerable<StatModifier>)modifiers);
		}

		public void ClearModifiersOfStat(StatType type)
		{
			this.GetStat(type).ClearModifiers();
		}

		public void Clear()
		{
			this.stats.Clear();
		}

		/// <summary>
		/// Yields the stats in Dictionary order, which is not guaranteed to match the order they
		/// were added.
		/// </summary>
		public IEnumerator<IStat> GetEnumerator()
		{
			return this.stats.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.stats.Values.GetEnumerator();
		}	
	}
}
