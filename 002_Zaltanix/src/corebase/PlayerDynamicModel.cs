/*
 * Saved player data listing the ids of owned characters, items and buildings.
 */
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class PlayerDynamicModel
	{
		public string[] ownedCharactersId;

		public string[] ownedItemsId;

		public string[] ownedBuildingsId;

		public PlayerDynamicModel() {}
	}
}
