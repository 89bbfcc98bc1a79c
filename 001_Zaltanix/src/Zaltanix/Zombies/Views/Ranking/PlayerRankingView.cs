/*
 * Fills one ranking row with a player's nick, one-based level, fame score and arena pin, plus a
 * frame for the row's position. Show resolves the IconManager from the Zenject container and
 * stores it in _iconManager. SetRankingPosition draws its frame through _iconManager, so it has to
 * be called after Show. Clean sets _iconManager to null again, so another Show is needed before
 * the position can be set.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Ranking;
using Zaltanix.Zombies.Utils.Data;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Zaltanix.Zombies.Views.Ranking {

    public class PlayerRankingView : View<PlayerRankingItemModel> {

        private const string LEVEL_FORMAT = "({0})";

		[SerializeField]
		private Image _positionFrame;

		[SerializeField]
		private TMPro.TextMeshProUGUI _positionLabel;

        [SerializeField]
        private TMPro.TextMeshProUGUI _playerNameLabel;

        [SerializeField]
        private TMPro.TextMeshProUGUI _playerLevelLabel;

		[SerializeField]
		private TMPro.TextMeshProUGUI _clanNameLabel;

		[SerializeField]
		private Image _arenaIcon;

		[SerializeField]
		private TMPro.TextMeshProUGUI _fameLabel;

		[Inject]
		private GameStaticModel _staticModel;

		private IconManager _iconManager;

		private int _position;

        protected override void Show(PlayerRankingItemModel model) {
            _iconManager = Utils.Injection.InjectionSystem.Zenject.Resolve<IconManager>();

            if (model.nick != "guest") {
                // Keeps only the text before the first '#', so "Ann#1234" displays as "Ann". The
                // nick "guest" is shown whole.
                _playerNameLabel.text = model.nick.Substring(0, model.nick.IndexOf("#"));
            }
            else {
                _playerNameLabel.text = model.nick;
            }
            // The level is stored zero-based, so a model level of 4 is shown as "(5)".
            _playerLevelLabel.text = string.Format(LEVEL_FORMAT, (model.level + 1).ToString());
            _clanNameLabel.text = string.Empty;
            _fameLabel.text = model.ranking_score.ToDotSeparated("N0");
			_arenaIcon.sprite = FindArenaIcon(model.ranking_score);
        }
		/// <summary>
		/// Stores the position so that RefreshPositionFrame can choose the frame sprite and tint.
		/// </summary>
		public void SetRankingPosition(int position) {
			_position = position;
			_positionLabel.text = position.ToString();
			RefreshPositionFrame();
		}
        public override void Clean() {
            base.Clean();

            _iconManager = null;
        }

		private void RefreshPositionFrame() {
			string frameID = "tab_position_ranking_";
			Color frameColor;
			// Positions 1 to 3 get their own white frame, so position 2 uses
			// "tab_position_ranking_2". Every other position, including 0 or a negative one, uses
			// the grey "tab_position_ranking_4".
			if (_position >= 1 && _position <= 3) {
				frameID += _position.ToString();
				frameColor = Color.white;
			}
			else {
				frameID += "4";
				frameColor = new Color32(130, 130, 130, 255);
			}
			_positionFrame.sprite = _iconManager.Get(frameID);
			_positionFrame.color = frameColor;
		}

		/// <summary>
		/// Walks the arenas in the order given by _staticModel.Arenas and returns the pin of the
		/// first arena whose half-open range [min_elo, max_elo) contains the score. With a range of
		/// 0 to 1000, a score of 1000 falls through to the next arena. If no range matches, it
		/// returns null, which leaves the icon without a sprite.
		/// </summary>
		protected Sprite FindArenaIcon(int elo) {
			foreach (var arenaId in _staticModel.Arenas) {
				Zaltanix.Zombies.Model.Arena.ArenaStaticModel arena = _staticModel.GetArena(arenaId) as Zaltanix.Zombies.Model.Arena.ArenaStaticModel;
				if (elo >= arena.min_elo && elo < arena.max_elo) {
					return _iconManager.Get(arena.pin);
				}
			}
			return null;
		}

    }
}
