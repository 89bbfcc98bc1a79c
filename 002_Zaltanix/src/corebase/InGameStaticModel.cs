/*
 * Definition of an in-game exchange in which an amount of one resource yields an amount of a
 * result resource, with gacha and event names.
 */
namespace zaltanix.corebase
{	
	public class InGameStaticModel
	{
		public string id;
		
		public string code;

		public string resource;

		public int amount;

		public string result_resource;

		public int amount_result;

		public string gacha;

		public string event_name;


		
		public InGameStaticModel()
		{
		}
	}

}
