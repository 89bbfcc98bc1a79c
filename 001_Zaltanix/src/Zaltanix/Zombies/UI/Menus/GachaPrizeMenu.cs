using zaltanix.gacha;
using Zaltanix.Zombies.UI.Widgets;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Shows the prizes of a gacha spin, opened from a pack whose animation follows the bought
    /// offer. SetGachaPrizes then ProcessGachas fill one label (icon and amount) per prize.
    /// </summary>
    public class GachaPrizeMenu : Menu
    {
        public enum EPack { Pack5, Pack10, Pack45 }

        public ResourceRelatedLabel[] prizeLabels;

        public EPack Pack { get; set; }

        private GachaPrizesModel[] _prizes;

        public void SetGachaPrizes(GachaPrizesModel[] prizes)
        {
            _prizes = prizes;
        }

        /// <summary>
        /// One label per prize, in the order the server gave them; labels beyond the prizes are
        /// hidden, and prizes beyond the labels are not shown.
        /// </summary>
        public void ProcessGachas()
        {
            for (int i = 0; i < prizeLabels.Length; i++)
            {
                bool used = _prizes != null && i < _prizes.Length;
                prizeLabels[i].gameObject.SetActive(used);
                if (!used)
                {
                    continue;
                }
                GachaPrizesModel prize = _prizes[i];
                prizeLabels[i].ResourceId = prize.id;
                prizeLabels[i].Amount = prize.amount;
            }
        }

        protected override void InitializeMenu()
        {
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
        }

        protected override void CleanMenu()
        {
            _prizes = null;
        }
    }
}
