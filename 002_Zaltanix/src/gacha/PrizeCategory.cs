using System;


using haxe.root;

namespace zaltanix.gacha{


/// <summary>
/// One prize of a category. A raw prize is its JSON text, kept in json so that a category can
/// remove prizes by it.
/// </summary>
public class PrizeCategory:global::haxe.lang.HxObject{
	public PrizeCategory(object prizeObj){
		global::zaltanix.gacha.PrizeCategory.__hx_ctor_zaltanix_gacha_PrizeCategory(this, prizeObj);
	}
	
	
	public static   void __hx_ctor_zaltanix_gacha_PrizeCategory(global::zaltanix.gacha.PrizeCategory __hx_this, object prizeObj){
		__hx_this.json = global::haxe.lang.Runtime.toString(prizeObj);
	}
	
	
	public  string json;
}


}
