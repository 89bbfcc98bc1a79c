using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours {
	/// Class that allow to add the version on all scenes
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class VersionLabel : MonoBehaviour {
		private TextMeshProUGUI _label;

		///<inheritdoc />
		private void Awake() {
			// RequireComponent keeps a TextMeshProUGUI on this object, so this lookup finds one;
			// the text is set once, in Awake.
			this._label = this.GetComponent<TextMeshProUGUI>();
			this._label.text = UnityEngine.Application.version;
		}
	}
}
