/*
 * Shows one arena entry in an arena list and starts a battle from it. Show fills the labels, icons
 * and reward views from the Arena model. RefreshState then picks the locked, unlocked or playable
 * look from two things: tutorial progress across every arena in the arena warehouse, and the
 * user's Elo. The battle button checks supplies and nickname before starting a fight. A tutorial
 * fight builds its opponent from the "arena" chapter level that matches the arena's progress; a
 * PvP fight asks the enemy system for one. Both paths bind a Battle into the project container and
 * enter a scene through the kernel.
 */
#region Using Statements

using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Arena;
using Zaltanix.Zombies.Model;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Config;
using Zaltanix.Zombies.Model.Enemies;
using Zaltanix.Zombies.Model.PvE;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Injection;
using Zaltanix.Zombies.Utils.Localization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using zaltanix.corebase.user;
using zaltanix.core.model.character;
using zaltanix.kernel;
using zaltanix.ui;
using zaltanix.buildings;

using TMPro;
using Zenject;
#endregion

namespace Zaltanix.Zombies.Views.Arenas
{
	public class ArenaUIView : View<Arena>
	{
		#region Variables

		/// <summary>
		/// Not assigned in this class; Show passes it as the format argument of zoneLabel, so it
		/// must be set before Show runs.
		/// </summary>
		[HideInInspector]
		public int index;

		public FormattedLocalizedLabel zoneLabel;
		public Image zoneIcon;
		public LocalizedLabel nameLabel;
		public Transform rewardsContainer;
		public Image featuredImage;
		public DoozyUI.UIButton battleButton;
		public TextMeshProUGUI requiredEloLabel;
		public Image eloIcon;

		[Header("Materials")]
		public Material normalMaterial;
		public Material greyscaleMaterial;

		[Inject] GameStaticModel _staticModel;
		/// <summary>
		/// The local player's model; it becomes Battle.localPlayer and supplies the MAIN_PLAYER
		/// level for analytics.
		/// </summary>
		[Inject(Id = "localplayer")] GameDynamicModel _dynamicModel;
		[Inject] zaltanix.kernel.Kernel _kernel;
		[Inject] IAnalyticsProvider _analytics;
		[Inject] UserController _userController;
		[Inject] MenuProvider _menuProvider;
		[Inject] ArenaRewardsController _rewardsController;
		[Inject] BuildingsController _buildingsController;
		[Inject] EnemySystem _enemyProvider;
		[Inject] IconManager _iconManager;
		/// <summary>
		/// Progress is looked up by arena id, chapters by the "arena" key, and the arena warehouse
		/// is scanned for tutorial completion.
		/// </summary>
		[Inject] IWarehouse<Progress> _progressWarehouse;
		[Inject] IWarehouse<Chapter> _chapterWarehouse;
		[Inject] IWarehouse<Arena> _arenasWarehouse;
		[Inject(Id = "localplayer")] UserModel _userModel;

		/// <summary>
		/// Filled by Show in rarity order; it is null until then, so AsPlayable, AsUnlocked and
		/// AsLocked must not run before Show.
		/// </summary>
		private ArenaRewardView[] _rewardsViews;

		#endregion

		#region Public

		/// <summary>
		/// AsUnlocked hides the battle button, so it has to run before the button is turned back
		/// on.
		/// </summary>
		public void AsPlayable()
		{
			AsUnlocked();
			battleButton.gameObject.SetActive(true);
		}

		public void AsUnlocked()
		{
			for (int i = 0; i < _rewardsViews.Length; i++)
			{
				_rewardsViews[i].AsUnlocked();
			}
			featuredImage.material = normalMaterial;
			battleButton.gameObject.SetActive(false);
		}

		public void AsLocked()
		{
			for (int i = 0; i < _rewardsViews.Length; i++)
			{
				_rewardsViews[i].AsLocked();
			}
			featuredImage.material = greyscaleMaterial;
			battleButton.gameObject.SetActive(false);
		}

		#endregion

		#region Protected

		/// <summary>
		/// A tutorial arena shows progress as Level/MaxProgress, for example "1/3", with the Elo
		/// icon hidden. Other arenas show the minimum Elo, for example "1200+".
		/// </summary>
		protected override void Show(Arena model)
		{
			nameLabel.key = model.Template.id;
			nameLabel.Localize();

			if (model.IsTutorial)
			{
				eloIcon.gameObject.SetActive(false);
				if (model.Progress != null)
				{

					requiredEloLabel.text = string.Format("{0}/{1}", model.Progress.Level, model.MaxProgress);
				}
				else
				{
					Debug.LogError("Failed to find progress for " + model.Id);
				}
			}
			else
			{
				eloIcon.gameObject.SetActive(true);
				requiredEloLabel.text = model.MinElo + "+";
			}

			zoneLabel.Localize(new object[] { index });
			zoneIcon.sprite = _iconManager.Get(model.Pin);
			// Sorts a copy so the model's own Rewards order, which Clean iterates, stays
			// untouched.
			List<ArenaReward> rewardsList = new List<ArenaReward>(model.Rewards);
			_rewardsViews = new ArenaRewardView[rewardsList.Count];
			// Sorts by ascending rarity of the character each reward id names. List.Sort is not
			// stable, so rewards of equal rarity may land in any order.
			rewardsList.Sort((a, b) =>
			{
				CharacterStaticModel ca = _staticModel.GetCharacter(a.RewardId);
				CharacterStaticModel cb = _staticModel.GetCharacter(b.RewardId);
				return ca.rarity.CompareTo(cb.rarity);
			});

			for (int i = 0; i < rewardsList.Count; i++)
			{
				// The array was just allocated, so each slot starts null and the rewards
				// controller provides the view.
				ArenaRewardView view = _rewardsViews[i];
				if (view == null)
				{
					view = this._rewardsController.Show(rewardsList[i]);
				}

				view.transform.SetParent(rewardsContainer);
				_rewardsViews[i] = view;

			}
			featuredImage.sprite = _iconManager.Get(model.FeaturedImage);
			// Runs last because the state methods walk _rewardsViews, which the loop above fills.
			RefreshState();
		}

		/// <summary>
		/// Frees views by the model's rewards rather than through _rewardsViews, because the
		/// rewards controller hands views out per reward.
		/// </summary>
		public override void Clean()
		{
			for (int i = 0; i < base.Model.Rewards.Count; i++)
			{
				_rewardsController.FreeView(base.Model.Rewards[i]);
			}
		}

		/// <summary>
		/// Playable wins over unlocked, which wins over locked. Example: a non-tutorial arena has
		/// MinElo 1000 and MaxElo 1500, and all tutorials are done. At Elo 1700 it is unlocked but
		/// not playable. At 800 it is locked.
		/// </summary>
		public void RefreshState()
		{
			if (base.Model.IsTutorial)
			{
				if (IsPlayable())
				{
					AsPlayable();
				}
				else if (IsTutorialComplete())
				{
					AsUnlocked();
				}
				else
				{
					AsLocked();
				}
			}
			else
			{
				if (IsPlayable())
				{
					AsPlayable();
				}
				else if (HasEnoughElo() && IsTutorialComplete())
				{
					AsUnlocked();
				}
				else
				{
					AsLocked();
				}
			}
		}

		/// <summary>
		/// Compares the main building's level with pvp_min_level from the static configuration.
		/// </summary>
		private bool HasEnoughLevel()
		{
			ConfigurationStaticModel configuration = _staticModel.GetConfiguration() as ConfigurationStaticModel;

			int min_level = configuration.pvp_min_level;
			int cur_level = _buildingsController.GetData(_buildingsController.main_building_id).level;
			return cur_level >= min_level;
		}

		/// <summary>
		/// Any nickname other than "guest" counts as set.
		/// </summary>
		private bool HasNick()
		{
			return _userController.GetNick() != "guest";
		}

		/// <summary>
		/// At least one unit of "supplies" is needed to fight.
		/// </summary>
		private bool HasSupplies()
		{
			return _userController.GetResourceAmount("supplies") > 0;
		}

		/// <summary>
		/// Checks only the lower bound. A player above MaxElo still passes, which lets RefreshState
		/// show such arenas as unlocked.
		/// </summary>
		public bool HasEnoughElo()
		{
			return _userController.GetElo() >= base.Model.MinElo;
		}

		#endregion

		#region Private 

		/// <summary>
		/// Returns true when the warehouse holds no tutorial arenas, including when it is empty.
		/// </summary>
		private bool IsTutorialComplete()
		{
			foreach(Arena arena in _arenasWarehouse)
			{
				// This uses the same tutorial check as IsPlayable. A tutorial arena with null
				// Progress counts as not complete, as Show only logs an error for that case.
				if (arena.IsTutorial && (arena.Progress == null || arena.Progress.Level < arena.MaxProgress))
				{
					return false;
				}
			}
			return true;
		}

		public bool IsPlayable()
		{
			if (base.Model.IsTutorial)
			{
				// A tutorial arena is playable while its progress is below the maximum. At 3 of 3
				// it stops being playable, and RefreshState then shows it as unlocked. Without
				// progress it is not playable.
				return base.Model.Progress != null && base.Model.Progress.Level < base.Model.MaxProgress;
			}

			foreach (Arena arena in _arenasWarehouse)
			{
				// A non-tutorial arena stays unplayable until every tutorial arena's progress has
				// reached its MaxProgress; one without progress has not.
				if (arena.IsTutorial && (arena.Progress == null || arena.Progress.Level < arena.MaxProgress))
				{
					return false;
				}	
			}

			// The Elo range is half-open. With MinElo 1000 and MaxElo 1500, values 1000 through
			// 1499 are playable and 1500 is not.
			int elo = _userController.GetElo();
			return (elo >= base.Model.MinElo && elo < base.Model.MaxElo);
		}

		/// <summary>
		/// Also serves as the NicknameMenu success callback, so it can run after the popup closes.
		/// </summary>
		private void GoFight()
		{
			if (base.Model.IsTutorial)
			{
				GoFightTutorial();
			}
			else
			{ 
				GoFightPvP();
			}
		}

		/// <summary>
		/// The arena's progress level indexes the chapter's levels; at level 0 the first level is
		/// fought. The "arena" chapter therefore needs more levels than the current progress value.
		/// </summary>
		private void GoFightTutorial()
		{
			SendTutorialAttackAnalytic();
			Progress progress = _progressWarehouse.Find(base.Model.Id);
			Chapter chapter = _chapterWarehouse.Find("arena");
			Level level = chapter.Levels[progress.Level];
			GameDynamicModel enemy = GenerateEnemyGameModel(level);
			// Rebinds "rival" before the battle starts, so later resolutions of that id get this
			// generated opponent.
			InjectionSystem.Zenject.Rebind<GameDynamicModel>("rival").FromInstance(enemy);
			SendTutorialAnalytic(progress);
			StartTutorialBattle(enemy, level.Id, true);
		}

		/// <summary>
		/// Resolves a model from the container and copies the level's base camp into it: each
		/// room's building, the room itself, its improvements, then the characters.
		/// </summary>
		private GameDynamicModel GenerateEnemyGameModel(Level level)
		{
			GameDynamicModel model = InjectionSystem.Zenject.Resolve<GameDynamicModel>(); 
			RoomModel[] rooms = level.BaseCamp.ToArray<RoomModel>();
			for (int i = 0; i < rooms.Length; i++)
			{
				RoomModel roomModel = rooms[i];

				model.SetBuilding(roomModel.Building.Id, roomModel.Building.Data);

				model.SetRoom(roomModel.Id, roomModel.Data);

				for (int j = 0; j < roomModel.Improvements.Length; j++)
				{
					RoomImprovement roomImprovementModel = roomModel.Improvements[j];

					// Empty improvement slots are skipped so that only present improvements are
					// written.
					if (roomImprovementModel == null)
					{
						continue;
					}

					model.SetRoomImprovement(roomImprovementModel.Id, roomImprovementModel.Data);
				}
			}

			Character[] characters = level.BaseCamp.Characters.ToArray<Character>();
			for (int k = 0; k < characters.Length; k++)
			{
				Character character = characters[k];

				model.SetCharacter(character.Id, character.Data);
			}
			return model;
		}

		/// <summary>
		/// Takes a success callback and a failure callback. On failure a localized notice shows for
		/// 3.5 seconds with an empty title.
		/// </summary>
		private void GoFightPvP()
		{
			_enemyProvider.Provide(delegate (Enemy enemy)
			{
				Debug.Log("#ARENA#Found enemy " + enemy.Id);
				SendPvPAttackAnalytic();

				StartBattle(enemy);

			}, delegate
			{
				string text = LocalizationSystem.Localize("UI_ARENA_SEARCH_FAILED", LocalizationSystem.ECategory.UI);
				DoozyUI.UIManager.ShowNotification("Notification-Zombies", 3.5f, false, string.Empty, text);
			});
		}

		/// <summary>
		/// Both this path and the tutorial path use GAME_MODE.PVP; isTutorial is what tells them
		/// apart.
		/// </summary>
		private void StartBattle(Enemy enemy, bool isTutorial = false)
		{
			Battle battle = new Battle
			{
				opponentId = enemy.Id,
				gameMode = Battle.GAME_MODE.PVP,
				localPlayer = _dynamicModel,
				isTutorial = isTutorial
			};

			// Only buildings whose template is "warehouse" add their stored resources to the loot,
			// keyed by building id.
			foreach (KeyValuePair<string, BuildingDynamicModel> pair in enemy.Data.buildings)
			{
				if (pair.Value.templateId == "warehouse")
				{
					battle.plunderables.Add(pair.Key, pair.Value.storedResources);
				}
			}
			if (isTutorial)
			{
				battle.tutorialProgress = base.Model.Progress;
			}

			// Rebinding replaces any Battle left from an earlier fight, so the entered scene
			// resolves this one.
			ProjectContext.Instance.Container.Rebind<Battle>().FromInstance(battle);
			SceneModel scene = _kernel.settings.GetSceneById(2);
			_kernel.EnterScene(scene);
		}

		/// <summary>
		/// Mirrors StartBattle but receives the opponent model directly, sets it as
		/// Battle.opponent, and reads plunderables from its buildings.
		/// </summary>
		private void StartTutorialBattle(GameDynamicModel enemy, string enemyId, bool isTutorial = false)
		{
			Battle battle = new Battle
			{
				opponentId = enemyId,
				gameMode = Battle.GAME_MODE.PVP,
				localPlayer = _dynamicModel,
				isTutorial = isTutorial,
				opponent = enemy
			};

			foreach(KeyValuePair<string, BuildingDynamicModel> pair in enemy.buildings)
			{
				if (pair.Value.templateId == "warehouse")
				{
					battle.plunderables.Add(pair.Key, pair.Value.storedResources);
				}
			}
			if (isTutorial)
			{
				battle.tutorialProgress = base.Model.Progress;
			}

			ProjectContext.Instance.Container.Rebind<Battle>().FromInstance(battle);
			SceneModel scene = _kernel.settings.GetSceneById(2);
			_kernel.EnterScene(scene);
		}

		/// <summary>
		/// Supplies are checked first. Tutorial arenas skip the nickname requirement; otherwise a
		/// "guest" player must pick a nickname, and the fight starts from the menu's success
		/// callback.
		/// </summary>
		public void OnBattleButtonClicked()
		{
			if (!HasSupplies())
			{
				string title = LocalizationSystem.Localize("UI_NOT_ENOUGH_SUPPLIES", LocalizationSystem.ECategory.UI);
				string message = LocalizationSystem.Localize("UI_NOT_ENOUGH_SUPPLIES", LocalizationSystem.ECategory.UI);
				DoozyUI.UIManager.ShowNotification("Notification-Zombies", 3.5f, false, title, message);
			}
			else if (HasNick() || base.Model.IsTutorial)
			{
				GoFight();
			}
			else
			{
				_menuProvider.GetMenu<NicknameMenu>("UI_Nickname_Popup", delegate (NicknameMenu menu)
				{
					menu.Initialize();
					menu.OnSuccess = new System.Action(GoFight);
					menu.Show(false);
				});
			}
		}

		/// <summary>
		/// Sends two events over the same list. The first carries ["PVP"]; the level is then
		/// appended, so a level 12 player's second event carries ["PVP", "12"].
		/// </summary>
		public void SendPvPAttackAnalytic()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			List<string> designs = new List<string>();
			designs.Add("PVP");
			IEvent e = new DesignEvent("PVP_ATTACK", data, designs, null);
			_analytics.SendEvent(e);

			int userLevel = _dynamicModel.GetCharacter("MAIN_PLAYER").level;
			designs.Add(userLevel.ToString());

			e = new DesignEvent("PVP_ATTACK", data, designs, null);
			_analytics.SendEvent(e);
		}

		public void SendTutorialAttackAnalytic()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			List<string> designs = new List<string>();
			designs.Add("PVP");
			designs.Add("TUTORIAL");

			IEvent e = new DesignEvent("PVP_ATTACK", data, designs, null);
			_analytics.SendEvent(e);
		}

		/// <summary>
		/// Here the level goes in the data dictionary under "user_level" rather than in the design
		/// list, and the design tag is "PvP".
		/// </summary>
		public void SendPvPAttackFailedAnalytic()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			List<string> designs = new List<string>();
			int userLevel = _dynamicModel.GetCharacter("MAIN_PLAYER").level;
			data.Add("user_level", userLevel.ToString());
			designs.Add("PvP");

			IEvent e = new DesignEvent("PVP_ATTACK_FAILED", data, designs, null);
			_analytics.SendEvent(e);
		}

		public void SendTutorialAnalytic(Progress progress)
		{
		}
		#endregion
	}
}
