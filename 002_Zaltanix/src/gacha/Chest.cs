/*
 * Builds a chest from a loosely typed definition object, reading its id, weight and force_total,
 * an optional force_total_columns array and a prizes array whose elements each become a
 * PrizeChest. The override methods expose the five fields to the haxe runtime by hash: numeric
 * setters and getters for the two int fields, object ones for all five, and a list of their names.
 */
using System;


using haxe.root;

namespace zaltanix.gacha{


public class Chest:global::haxe.lang.HxObject{
	/// <summary>
	/// Skips all setup: prizes and force_qty_columns stay null here, unlike the other constructor,
	/// which starts them as empty arrays.
	/// </summary>
	public Chest(global::haxe.lang.EmptyObject empty){
	}
	
	
	public Chest(object def){
		global::zaltanix.gacha.Chest.__hx_ctor_zaltanix_gacha_Chest(this, def);
	}
	
	
	public static   void __hx_ctor_zaltanix_gacha_Chest(global::zaltanix.gacha.Chest __hx_this, object def){
		// Both arrays start empty, so a definition without force_total_columns still leaves an
		// empty force_qty_columns rather than null.
		__hx_this.force_qty_columns = new global::haxe.root.Array();
		__hx_this.prizes = new global::haxe.root.Array();
		__hx_this.id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "id", 23515, false));
		// Runtime.toInt turns the dynamic field value into an int for the typed weight and
		// force_total fields.
		__hx_this.weight = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(def, "weight", 27685240, false));
		__hx_this.force_total = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(def, "force_total", 1056771888, false));
		// force_total_columns is optional and checked for first; prizes below is read without such
		// a check.
		if (global::haxe.root.Reflect.hasField(def, "force_total_columns")) {
			__hx_this.force_qty_columns = ((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(def, "force_total_columns", 1668924814, false)) );
		}
		 { 
			// Each prize definition becomes one PrizeChest, pushed in the same order as in the
			// definition.
			global::haxe.root.Array _g1 = ((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(def, "prizes", 829087137, false)) );
			int _g = 0;
			while (( _g < _g1.length )){
				object prizeObj = _g1.__get(_g);
				 ++_g;
				__hx_this.prizes.push(((object) (new global::zaltanix.gacha.PrizeChest(prizeObj)) ));
			}
		}
	}
	
	
	public  string id;
	
	public  int weight;
	
	public  int force_total;
	
	public  global::haxe.root.Array prizes;
	
	public  global::haxe.root.Array force_qty_columns;
	
	/// <summary>
	/// Numeric path for the two int fields: the double is cast to int, truncating toward zero, so
	/// 2.9 stores 2 and -2.9 stores -2.
	/// </summary>
	public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties){
		switch (hash){
			case 1056771888:
			{
				this.force_total = ((int) (@value) );
				return @value;
			}
			
			
			case 27685240:
			{
				this.weight = ((int) (@value) );
				return @value;
			}
			
			
			default:
			{
				return base.__hx_setField_f(field, hash, @value, handleProperties);
			}
		}
	}
	
	
	public override   object __hx_setField(string field, int hash, object @value, bool handleProperties){
		switch (hash){
			case 2083480832:
			{
				this.force_qty_columns = ((global::haxe.root.Array) (@value) );
				return @value;
			}
			
			case 829087137:
			{
				this.prizes = ((global::haxe.root.Array) (@value) );
				return @value;
			}
			
			case 1056771888:
			{
				// The object path converts through Runtime.toInt instead of a plain cast.
				this.force_total = ((int) (global::haxe.lang.Runtime.toInt(@value)) );
				return @value;
			}
			
			case 27685240:
			{
				this.weight = ((int) (global::haxe.lang.Runtime.toInt(@value)) );
				return @value;
			}
			
			case 23515:
			{
				this.id = ((string) (global::haxe.lang.Runtime.toString(@value)) );
				return @value;
			}
			
			default:
			{
				return base.__hx_setField(field, hash, @value, handleProperties);
			}
		}
	}
	
	
	public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
		switch (hash){
			case 2083480832:
			{
				return ((object) (this.force_qty_columns) );
			}
			
			case 829087137:
			{
				return ((object) (this.prizes) );
			}
			
			case 1056771888:
			{
				return ((object) (this.force_total) );
			}
			
			case 27685240:
			{
				return ((object) (this.weight) );
			}
			
			case 23515:
			{
				return ((object) (this.id) );
			}
			
			default:
			{
				return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
			}
		}
	}
	
	
	/// <summary>
	/// Returns the int fields widened to double for numeric dynamic reads.
	/// </summary>
	public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties){
		switch (hash){
			case 1056771888:
			{
				return ((double) (this.force_total) );
			}
			
			
			case 27685240:
			{
				return ((double) (this.weight) );
			}
			
			
			default:
			{
				return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
			}
		}
	}
	
	
	/// <summary>
	/// Pushes the five own names, then lets the base class append its own.
	/// </summary>
	public override   void __hx_getFields(global::haxe.root.Array baseArr){
		baseArr.push(((string) (@"force_qty_columns") ));
		baseArr.push(((string) (@"prizes") ));
		baseArr.push(((string) (@"force_total") ));
		baseArr.push(((string) (@"weight") ));
		baseArr.push(((string) (@"id") ));
		{
			base.__hx_getFields(baseArr);
		}
	}
}


}
