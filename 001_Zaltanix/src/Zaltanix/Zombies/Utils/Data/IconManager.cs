/*
 * Looks up a sprite by exact, case-sensitive name in a serialized list, returning the first match,
 * so later duplicates are ignored.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Data {
	public class IconManager : MonoBehaviour {
		[System.Serializable]
		public struct IconManagerNode {
			public string name;
			public Sprite sprite;
		}

		public IconManagerNode[] icons;

		public Sprite Get(string name) {
			for (var i = 0; i < this.icons.Length; i++) {
				if (this.icons[i].name == name) {
					return this.icons[i].sprite;
				}
			}
			// Null is also the result for an empty list.
			return null;
		}
	}
}
