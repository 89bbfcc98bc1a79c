/*
 * Definition of an in-app purchase granting up to three resource and amount pairs, with gacha and
 * event names.
 */
namespace zaltanix.corebase
{	
	public class InAppStaticModel
	{
		public string id;
		
		public int pseudoprice;

		public string code;

		public string sku;

		public string resource1;

		public int amount1;

		public string resource2;

		public int amount2;

		public string resource3;

		public int amount3;

		public string gacha;

		public string event_name;


		
		public InAppStaticModel()
		{
		}

		#region Aux functions

		/**
		 * Returns the amount of resources
		 **/
		public int GetResourcesCount()
		{
			// Checks from the last slot backwards, with "-" as the empty marker; resource2 set and
			// resource3 "-" gives 2 whatever resource1 holds.
			if (resource3 != "-")
				return 3;

			if (resource2 != "-")
				return 2;

			if (resource1 != "-")
				return 1;

			return 0;
		}

		/// <summary>
		/// Indices 0 to 2 map to resource1 through resource3; any other index yields null, and
		/// GetResourceAmount yields 0 for it.
		/// </summary>
		public string GetResourceType(int index)
		{
			switch (index)
			{
				case 0: return resource1;
				case 1: return resource2;
				case 2: return resource3;
			}
			return null;
		}

		public int GetResourceAmount(int index)
		{
			switch (index)
			{
				case 0: return amount1;
				case 1: return amount2;
				case 2: return amount3;
			}
			return 0;
		}

		#endregion
	}

}
