/*
 * Gives access to the local user's data through the UserModel held by the injected "localUserView"
 * view. Resources are reactive properties, so reads, writes and subscriptions all go through
 * view.Model.resources and subscribers see every change. Handed-out subscriptions are kept in a
 * list so they can be disposed together. Premium conversion changes balances locally and also
 * sends a server call, publishing a SyncErrorEvent if that call fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Zaltanix.Frameworks.MVC;
using Zaltanix.Kernel;
using Zenject;
using zaltanix.coreserver.calls;
using UniRx;
using zaltanix.coreserver.calls.user;
using zaltanix.buildings;

namespace zaltanix.corebase.user
{
	/// <summary>
	/// User controller base class
	/// </summary>
	public class UserController : MonoController<UserModel, UserView>
	{
		#region Inyected

		[Inject]
		private IMessageBusGlobalSubscriber dispatcher;
		[Inject(Id = "localUserView")]
		private UserView view;
		[Inject]
		private BuildingSystem _buildingSystem;
		[Inject]
		private CallFactory _callFactory;

		#endregion
		#region Publics
		#region Monobehaviour

		public override void Finish()
		{
		}

		public override void Initialize()
		{
			base.Initialize();

			// Assigns the injected view, which the model accessors below depend on.
			View = view;
		}

		#endregion
		#region Rx

		/// <summary>
		/// Collects the subscriptions made by SubscribeElo and SubscribeLocal, so
		/// UnSubscribeLocalAll can dispose all of them at once.
		/// </summary>
		protected List<System.IDisposable> localSubscriptions = new List<System.IDisposable>();

		public IDisposable SubscribeElo(Action<int> lambda)
		{
			IDisposable subscription = view.Model.elo.Subscribe(lambda);

			localSubscriptions.Add(subscription);

			return subscription;

		}

		public IDisposable SubscribeLocal(string resourceName, Action<int> lambda)
		{
			if (!view.Model.resources.ContainsKey(resourceName))
			{
				// An unknown resource name returns null rather than a subscription.
				return null;
			}

			IDisposable subscription = view.Model.resources[resourceName].Subscribe(lambda);

			localSubscriptions.Add(subscription);

			return subscription;

		}

		public void UnSubscribeLocal(IDisposable subscription)
		{
			if (localSubscriptions.Contains(subscription))
			{
				localSubscriptions.Remove(subscription);
			}

			// The subscription is disposed whether or not the list held it. It must not be null,
			// which SubscribeLocal returns for unknown names.
			subscription.Dispose();
		}

		public void UnSubscribeLocalAll()
		{
			foreach (var localSubscription in localSubscriptions)
			{
				localSubscription.Dispose();
			}

			localSubscriptions.Clear();
		}

		#endregion

		/* MODEL ACCESS */
		public int GetResourceAmount(string resourceName)
		{
			// A missing view, model or resource reads as 0.
			if(view != null && view.Model != null && view.Model.resources.ContainsKey(resourceName)){
				
				return view.Model.resources[resourceName].Value;
			}
			
			return 0;
		}

        /// <summary>
        /// Add resources and return the amount
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public int AddResourceAmount(string resourceName, int amount)
        {
            // A resource the model lacks is ignored and the method returns 0. Otherwise setting
            // Value notifies subscribers: gold 100 plus 25 returns 125.
            if (view.Model.resources.ContainsKey(resourceName))
            {
                view.Model.resources[resourceName].Value += amount;
                return GetResourceAmount(resourceName);
            }

            return 0;
        }


        /// <summary>
        /// Spend resources and return the amount
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public int SpendResource(string resourceName, int amount)
		{
			if (view.Model.resources.ContainsKey(resourceName))
			{
				// No lower bound is applied: 10 minus 30 leaves -20.
				view.Model.resources[resourceName].Value -= amount;
				return GetResourceAmount(resourceName);
			}

			return 0;
		}

		public bool ConvertResourcesFromPremium(string premiumResource, string resourceName, int amount)
		{
			var callConvert = _callFactory.Create<CallUserConvertResource>();
			// The premium cost of the requested amount comes from the building system.
			var premiumValue = _buildingSystem.GetPremiumForResource(resourceName, amount);

			// Requires premium that covers the cost. Throws if the premium resource is missing.
			if (view.Model.resources[premiumResource].Value >= premiumValue)
            {
				callConvert.amount = amount;
				callConvert.resource = resourceName;
				// Balances below change right away, whatever the reply. A failed reply only
				// publishes a SyncErrorEvent.
				callConvert.Call
				(
					(callObject) =>
					{
					},
					(callObject) =>
					{
						dispatcher.Notify<SyncErrorEvent>(new SyncErrorEvent());
					}
				);

				// With 50 premium, a cost of 20 and an amount of 100, premium drops to 30 and the
				// resource rises by 100. The target resource must exist in the model.
				view.Model.resources[premiumResource].Value -= premiumValue;

				view.Model.resources[resourceName].Value += amount;

				return true;
            }
			else
            {
				return false;
            }
		}
		#endregion


		public string GetIdUser()
		{
			return view.Model.Id;
		}

		public string GetNick()
		{
			return view.Model.nick.Value;
		}

		public int GetElo()
		{
			return view.Model.elo.Value;
		}

		public string GetShieldUntil()
		{
			return view.Model.ShieldUntil;
		}

		public string GetLastAttackRecieved()
		{
			return view.Model.LastAttackRecieved;
		}
	}
}
