/*
 * Fills one chat row from a ChatMessage with the sender name, level plus one, message text, an
 * arena icon picked by Elo range and a relative age label. Show resolves the icon manager before
 * it looks up the icon. UpdateTimeStamp can be called again later to refresh the age against
 * server time.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.Model.Chat;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Utils.Injection;
using zaltanix.coreserver.controllers;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ChatMessageView : View<ChatMessage>
    {
        public Image arenaIcon;
        public TextMeshProUGUI userNameLabel;
        public TextMeshProUGUI levelLabel;
        public TextMeshProUGUI guildNameLabel;
        public TextMeshProUGUI messageLabel;
        public FormattedLocalizedLabel timestampLabel;

        [Header("Localization")]
        public string keyForSeconds;

        public string keyForMinutes;
        public string keyForHours;

        [Inject] private ServerTimeController _serverTime;

        [Inject] private GameStaticModel _staticModel;

        private IconManager _iconManager;

        public void UpdateTimeStamp()
        {
            var currentTimestamp = _serverTime.GetServerTimestamp();
            var timeDiff = currentTimestamp - Model.TimeStamp;

            // Picks the largest unit whose count is nonzero and passes that count to the label.
            // With whole-number timestamps, a gap of 150 gives 150/60/60 = 0 and 150/60 = 2, so
            // the minutes key shows 2.
            if (timeDiff / 60 / 60 > 0)
            {
                timestampLabel.key = keyForHours;
                timestampLabel.Localize(timeDiff / 60 / 60);
            }
            else if (timeDiff / 60 > 0)
            {
                timestampLabel.key = keyForMinutes;
                timestampLabel.Localize(timeDiff / 60);
            }
            else
            {
                timestampLabel.key = keyForSeconds;
                timestampLabel.Localize(timeDiff);
            }
        }

        protected override void Show(ChatMessage model)
        {
            _iconManager = InjectionSystem.Zenject.Resolve<IconManager>();

            // The name is everything before the first '#'. A SenderId with no '#' makes IndexOf
            // return -1, and Substring then throws.
            string userName = model.SenderId.Substring(0, model.SenderId.IndexOf("#"));
            userNameLabel.text = userName;
            levelLabel.text = $"({(model.Level + 1)})";
            messageLabel.text = model.MessageText;
            arenaIcon.sprite = FindArenaIcon(model.Elo);

            UpdateTimeStamp();
        }

        /// <summary>
        /// Returns the pin icon of the first arena where min_elo &lt;= elo &lt; max_elo, or null
        /// when no range matches. It relies on _iconManager, which Show sets just before calling
        /// it.
        /// </summary>
        protected Sprite FindArenaIcon(int elo)
        {
            foreach (var arenaId in _staticModel.Arenas)
            {
                var arena = _staticModel.GetArena(arenaId) as ArenaStaticModel;
                if (elo >= arena.min_elo && elo < arena.max_elo)
                {
                    return _iconManager.Get(arena.pin);
                }
            }

            return null;
        }
    }
}
