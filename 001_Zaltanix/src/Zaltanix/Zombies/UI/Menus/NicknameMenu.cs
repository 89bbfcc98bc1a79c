using System;
using TMPro;
using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Asks a guest for a nickname before a PvP battle. Accept takes the typed nick (trimmed; empty
    /// or "guest" is refused), gives it to the player, hides the popup and calls OnSuccess.
    /// </summary>
    public class NicknameMenu : Menu
    {
        public const string GuestNick = "guest";

        public TMP_InputField nickInput;

        [Inject(Id = "localplayer")] private UserModel _userModel;

        public Action OnSuccess { get; set; }

        /// <summary>
        /// Wired to the accept button.
        /// </summary>
        public void OnAcceptClicked()
        {
            string nick = nickInput.text == null ? string.Empty : nickInput.text.Trim();
            if (nick.Length == 0 || nick == GuestNick)
            {
                return;
            }

            _userModel.nick.Value = nick;
            Hide(false);
            if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        /// <summary>
        /// Wired to the cancel button.
        /// </summary>
        public void OnCancelClicked()
        {
            Hide(false);
        }

        protected override void InitializeMenu()
        {
            nickInput.text = string.Empty;
            OnSuccess = null;
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
        }

        protected override void CleanMenu()
        {
        }
    }
}
