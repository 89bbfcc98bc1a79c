using System;


using haxe.root;

namespace zaltanix.gacha{


/// <summary>
/// One prize of a chest, kept as its JSON text like a category's prizes.
/// </summary>
public class PrizeChest:global::haxe.lang.HxObject{
	public PrizeChest(object prizeObj){
		global::zaltanix.gacha.PrizeChest.__hx_ctor_zaltanix_gacha_PrizeChest(this, prizeObj);
	}
	
	
	public static   void __hx_ctor_zaltanix_gacha_PrizeChest(global::zaltanix.gacha.PrizeChest __hx_this, object prizeObj){
		__hx_this.json = global::haxe.lang.Runtime.toString(prizeObj);
	}
	
	
	public  string json;
}


}
