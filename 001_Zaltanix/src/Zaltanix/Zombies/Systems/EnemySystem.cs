/*
 * Finds an opponent for the local player. Enemies are rebuilt from the player's dynamic model into
 * both the enemy warehouse and an ordered list that marks which ones were already battled. Provide
 * searches that list first and asks the server for a fresh list only on a miss, while
 * ProvideForTutorial always refreshes first, passing tutorial progress. Each unbattled enemy is
 * checked through a chat connection call, and an enemy reported as not connected is the one handed
 * to the caller.
 */
using Zaltanix.Zombies.UI.Menus;
using Zenject;
using zaltanix.ui;
using UnityEngine;
using Zaltanix.Game;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Model.Enemies;
using Zaltanix.Zombies.Calls.Enemies;
using zaltanix.coreserver.calls;
using Zaltanix.Core.Game.Base.Warehouses;
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Config;
using Zaltanix.Core.Game.Base.Model.Progress;

namespace Zaltanix.Zombies.Systems
{
	public class EnemySystem : IEnemyProvider
	{
		[Inject] 
		private ChatIsConnected.Factory _factoryIsConnected;

		[Inject] 
		private DiContainer _zenject;
			
		[Inject] 
		private IWarehouse<Enemy> _enemiesWarehouse;
		
		[Inject (Id = "localplayer")]
		private GameDynamicModel _gameDynamicModel;
		
		[Inject] 
		private MenuProvider _menuProvider;
		
		[Inject]
		private GameStaticModel _gameStaticModel;
		
		/// <summary>
		/// Order here follows the dynamic model's Enemies, and the sequential search walks it in
		/// that order.
		/// </summary>
		private readonly List<EnemyInfoNode> _enemies;
		
		private bool _isInitialized = false;
		
		/// <summary>
		/// Shared by all callbacks of one parallel search; ProvideLocal resets both before each
		/// search starts.
		/// </summary>
		private bool _found;
        private int _replyCount;

		private LoadingPopup _loadingPopup;
		
		/// <summary>
		/// A struct, so lookups return copies and any change must be written back into the list by
		/// index.
		/// </summary>
		private struct EnemyInfoNode
		{
			public Enemy enemy;
			public bool hasBattled;
		}
		
		public EnemySystem()
		{
			_enemies = new List<EnemyInfoNode>();
		}

		public void Initialize() {

			if (_isInitialized)
			{
				return;
			}
			
			RefreshEnemiesModels();
		}

		/// <summary>
		/// Ids already present are ignored, so the first node registered keeps its hasBattled flag.
		/// </summary>
		public void Register(Enemy enemy)
		{
			if (HasEnemy(enemy.Id))
			{
				return;
			}
			
			EnemyInfoNode node = new EnemyInfoNode();
				node.enemy = enemy;
				node.hasBattled = false;
			
			_enemies.Add(node);
		}
		
		public void RegisterBattleWith(Enemy enemy)
		{
			if (enemy == null)
			{
				return;
			}
			
			if (!HasEnemy(enemy.Id))
			{
				return;
			}
			
			// The copy is changed and then stored back by UpdateEnemyInfoNode; setting the flag
			// alone would not reach the list.
			EnemyInfoNode node = FindEnemyInfoNode(enemy.Id);
				node.hasBattled = true;
			
			UpdateEnemyInfoNode(node);
		}
		
		private void UpdateEnemyInfoNode(EnemyInfoNode node)
		{
			int i = GetEnemyInfoNodeIndex(node.enemy.Id);
			if (i > -1)
			{
				_enemies[i] = node;
			}
		}
		
		public bool HasEnemy(string enemyId)
		{
			for (int i = 0; i < _enemies.Count; i++)
			{
				if (_enemies[i].enemy.Id == enemyId)
				{
					return true;
				}
			}
			
			return false;
		}
		
		public Enemy FindEnemy(string enemyId)
		{
			for (int i = 0; i < _enemies.Count; i++)
			{
				if (_enemies[i].enemy.Id == enemyId)
				{
					return _enemies[i].enemy;
				}
			}
			return null;
		}
		
		private EnemyInfoNode FindEnemyInfoNode(string enemyId)
		{
			for (int i = 0; i < _enemies.Count; i++)
			{
				if (_enemies[i].enemy.Id == enemyId)
				{
					return _enemies[i];
				}
			}
			// Only reached for an unknown id, giving a node whose enemy is null;
			// RegisterBattleWith avoids this by checking HasEnemy first.
			return new EnemyInfoNode();
		}
		
		private int GetEnemyInfoNodeIndex(string enemyId)
		{
			for (int i = 0; i < _enemies.Count; i++)
			{
				if (_enemies[i].enemy.Id == enemyId)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Tries the cached list first and asks the server for a new list only if no cached enemy
		/// is available. The popup is hidden on every outcome.
		/// </summary>
		public void Provide(System.Action<Enemy> successAction, System.Action failureAction) {
			
			ShowLoadingPopup ();

			ProvideLocal(
				(enemy) => {
					HideLoadingPopup();
					successAction(enemy);
				},
				() => {
					// No cached enemy qualified, so the list is refreshed from the server and
					// searched once more; a second miss ends in failure without another refresh.
					RefreshEnemiesList(
						() => {
							ProvideLocal(
								(enemy) => {
									HideLoadingPopup();
									successAction(enemy);
								},
								() => {
									HideLoadingPopup();
									failureAction();
								}
							);
						},
						() => {
							HideLoadingPopup();
							failureAction();
						}
					);
				}
			);
		}

		public void ProvideForTutorial(
			Progress tutorialProgress,
			System.Action<Enemy> successAction,
			System.Action failureAction
		){
			ShowLoadingPopup ();

			RefreshEnemiesList(
				() => {
					ProvideLocal(
						(enemy) => {
							HideLoadingPopup();
							successAction(enemy);
						},
						() => {
							HideLoadingPopup();
							failureAction();
						}
					);
				},
				() => {
					HideLoadingPopup();
					failureAction();
				},
				true,
				tutorialProgress
			);
		}

		private void ProvideLocal(System.Action<Enemy> successAction, System.Action failureAction) {

			var config = _gameStaticModel.GetConfiguration() as ConfigurationStaticModel;

			if (config.enemy_search_parallel) {

				_found = false;
				_replyCount = 0;
				ProvideLocalParallel (successAction, failureAction);

			} else {

				ProvideLocalSecuencial (successAction, failureAction, 0);
			}
		}

		private void ProvideLocalSecuencial(System.Action<Enemy> successAction, System.Action failureAction, int index) {

			if (index >= _enemies.Count) {
				failureAction();
				return;
			}

			Debug.Log ("Checking enemy #" + index);

			if (_enemies [index].hasBattled) {
				ProvideLocalSecuencial (successAction, failureAction, index+1);
				return;
			}

			// A connected enemy moves the search on to the next index; a disconnected one ends it
			// with success. With [battled, connected, disconnected] the search skips index 0,
			// passes index 1 and returns the enemy at index 2.
			IsEnemyConnected (
				_enemies[index].enemy,
				enemy => {
					ProvideLocalSecuencial (successAction, failureAction, index+1);
				},
				enemy => {
					successAction (enemy);
				}
			);
		}

		private void ProvideLocalParallel(System.Action<Enemy> successAction, System.Action failureAction) {

			// Counted before any call is made, so the target stays fixed however the replies
			// arrive.
			int expectedReplies = 0;
			for (int i = 0; i < _enemies.Count; i++) {
				if (!_enemies[i].hasBattled) {
					expectedReplies += 1;
				}
			}

			if (expectedReplies == 0) {
				failureAction ();
				return;
			}

			for (int i = 0; i < _enemies.Count; i++) {

				if (_enemies[i].hasBattled) {
					continue;
				}

				IsEnemyConnected (
					_enemies[i].enemy,
					enemy => {

						// With three unbattled enemies that are all connected, the third reply
						// brings the count to 3 and failure is reported; if a disconnected reply
						// came earlier, _found is already set and failure is never called.
						_replyCount += 1;
						if (_replyCount == expectedReplies && !_found) {
							failureAction ();
						}
					},
					enemy => {

						_replyCount += 1;

						// Later disconnected replies still count but cannot call success a second
						// time.
						if (_found) {
							return;
						}

						_found = true;
						successAction (enemy);
					}
				);
			}
		}

		private void IsEnemyConnected(Enemy enemy, System.Action<Enemy> onConnectedAction, System.Action<Enemy> onDisconnectedAction) {

			ChatIsConnected call = _factoryIsConnected.Create();

			call.IsUserConnected (enemy.Id, 5f, () => {
				onConnectedAction(enemy);
			}, () => {
				onDisconnectedAction(enemy);
			});
		}

		private void RefreshEnemiesList(System.Action onSuccessAction, System.Action onFailureAction, bool forTutorial = false, Progress progress = null)
		{
			var call = _zenject.Resolve<CallRefreshEnemies>();
			
			// The tutorial flag and progress are set only for tutorial requests, and progress only
			// when one is given.
			if (forTutorial) {
				call.ForTutorial = forTutorial;
				if (progress != null) {
					call.Progress = progress;
				}
			}

			call.Call(
				callObject =>
				{
					RefreshEnemiesModels();
					onSuccessAction();
				} , callObject =>
				{
					// The models are rebuilt on failure too, so the list matches whatever the
					// dynamic model now holds.
					RefreshEnemiesModels();
					onFailureAction();
				}
			);
		}

		private void RefreshEnemiesModels() {
			
			// Clearing and re-registering resets every hasBattled flag to false.
			_enemiesWarehouse.Clear ();
			_enemies.Clear ();

			foreach (var id in _gameDynamicModel.Enemies) {
				
				Enemy enemy = new Enemy (_gameDynamicModel.GetEnemy (id));
				_enemiesWarehouse.Register (id, enemy);
				Register (enemy);
			}
		
			_enemiesWarehouse.ResolveAllReferences();
		}

        private void ShowLoadingPopup() {
			// The menu arrives through a callback; storing it in _loadingPopup is what lets
			// HideLoadingPopup reach it later.
			_menuProvider.GetMenu<LoadingPopup>("UI_LoadingPopup", (menu) => {

				_loadingPopup = menu;
				_loadingPopup.SetLocalPosition (Vector3.zero);
				_loadingPopup.SetDescription(LocalizationSystem.Localize("UI_ARENA_SEARCHING_OPPONENT", LocalizationSystem.ECategory.UI));
				_loadingPopup.Initialize();
				_loadingPopup.Show (false);
			});	
		}

		private void HideLoadingPopup() {
			_loadingPopup.Hide (false);
        }
    }
}
