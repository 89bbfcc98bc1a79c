/*
 * Keeps a list of PrizeCategory entries, each built from one element of the array given to the
 * constructor, and offers a uniformly random pick plus removal of every entry whose json matches a
 * string. The override methods let the haxe runtime read, set, list and call these members by
 * field hash.
 */
using System;


using haxe.root;

namespace zaltanix.gacha{


public class Category:global::haxe.lang.HxObject{
	/// <summary>
	/// Leaves prizes unset, so it must be assigned before GetRandomPrize or RemoveJsonFromPrizes is
	/// used.
	/// </summary>
	public Category(global::haxe.lang.EmptyObject empty){
	}
	
	
	public Category(global::haxe.root.Array prizeArray){
		global::zaltanix.gacha.Category.__hx_ctor_zaltanix_gacha_Category(this, prizeArray);
	}
	
	
	/// <summary>
	/// Wraps elements in array order, so prizes[i] comes from prizeArray[i]; the input array itself
	/// is not stored.
	/// </summary>
	public static   void __hx_ctor_zaltanix_gacha_Category(global::zaltanix.gacha.Category __hx_this, global::haxe.root.Array prizeArray){
		__hx_this.prizes = new global::haxe.root.Array();
		{
			int _g = 0;
			while (( _g < prizeArray.length )){
				object prizeObj = prizeArray.__get(_g);
				 ++_g;
				__hx_this.prizes.push(((object) (new global::zaltanix.gacha.PrizeCategory(prizeObj)) ));
			}
		}
	}
	
	
	public  global::haxe.root.Array prizes;
	
	public virtual   global::zaltanix.gacha.PrizeCategory GetRandomPrize(){
		// Std.random(n) yields an index from 0 to n-1, so each entry has an equal chance and
		// duplicate entries raise their share.
		int index = global::haxe.root.Std.random(this.prizes.length);
		return ((global::zaltanix.gacha.PrizeCategory) (this.prizes.__get(index)) );
	}
	
	
	/// <summary>
	/// Drains the current array from the end and unshifts survivors into a new one, which keeps
	/// their order: [A,B,C] minus B gives [A,C]. Every match is dropped, not just the first, and
	/// the old array object is left empty for anyone still holding it.
	/// </summary>
	public virtual   void RemoveJsonFromPrizes(string json){
		global::haxe.root.Array testPrizes = new global::haxe.root.Array();
		while (( this.prizes.length > ((int) (0) ) )){
			global::zaltanix.gacha.PrizeCategory p = ((global::zaltanix.gacha.PrizeCategory) (this.prizes.pop()) );
			if ( ! ((string.Equals(p.json, json))) ) {
				testPrizes.unshift(((object) (((global::zaltanix.gacha.PrizeCategory) (p)) )));
			}
		}
		this.prizes = testPrizes;
	}
	
	
	public override   object __hx_setField(string field, int hash, object @value, bool handleProperties){
		switch (hash){
			case 829087137:
			{
				this.prizes = ((global::haxe.root.Array) (@value) );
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
			case 1722316407:
			{
				// Returns a closure bound to this instance so a dynamic caller can invoke the
				// method later.
				return ((haxe.lang.Function) (new haxe.lang.Closure(((object) (this) ), @"RemoveJsonFromPrizes", ((int) (1722316407)))) );
			}
			
			case 1695837369:
			{
				return ((haxe.lang.Function) (new haxe.lang.Closure(((object) (this) ), @"GetRandomPrize", ((int) (1695837369)))) );
			}
			
			case 829087137:
			{
				return ((object) (this.prizes) );
			}
			
			default:
			{
				return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
			}
		}
	}
	
	
	public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
		switch (hash){
			case 1722316407:
			{
				// The first dynamic argument is converted to a string; since the method returns
				// nothing, control breaks out and null is returned.
				this.RemoveJsonFromPrizes(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				break;
			}
			
			
			case 1695837369:
			{
				return ((object) (this.GetRandomPrize()) );
			}
			
			
			default:
			{
				return base.__hx_invokeField(field, hash, dynargs);
			}
		}
		return null;
	}
	
	
	public override   void __hx_getFields(global::haxe.root.Array baseArr){
		// Own field name goes first, then the base class appends its names to the same array.
		baseArr.push(((string) (@"prizes") ));
		{
			base.__hx_getFields(baseArr);
		}
	}
}


}
