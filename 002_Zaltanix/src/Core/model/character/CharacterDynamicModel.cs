using Newtonsoft.Json;
using UniRx;

namespace zaltanix.core.model.character
{
    /// <summary>
    /// A character the player owns, as saved: its template and its level. The player's own
    /// character is the dynamic model's main_player.
    /// </summary>
    public class CharacterDynamicModel
    {
        public string id;
        public string templateId;
        public int level;

        /// <summary>The unit's health in play, not saved; health bars follow it.</summary>
        [JsonIgnore]
        public ReactiveProperty<float> current_health = new ReactiveProperty<float>();
    }
}
