/*
 * Sets the local user id on the analytics provider. Then, only on the user's first session of the
 * day, it sends a "SESSION" design event whose parameters map each resource name to its current
 * amount as text. That event goes straight to the AppsFlyer provider, not the general one, and the
 * task completes in both cases.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Core.Analytics {
    public class TaskTrackAppLaunch : Task {

        [Inject]
        private IAnalyticsProvider _analyticsController;

        [Inject]
        private IGameStaticModel _gameStaticModel;

        [Inject]
        private UserController _userController;

        [Inject]
        private AppsFlyerAnalyticsProvider _appsflyerAnalytics;

        protected override void DoStart() {
            _analyticsController.SetUserId(_gameStaticModel.LocalUserId);

            if (_userController.View.Model.isfirstSessionOfDay) {
                var parameters = new Dictionary<string, string>();
                foreach (var resource in _gameStaticModel.Resources) {
                    var amount = _userController.GetResourceAmount(resource);
                    parameters.Add(resource, amount.ToString());
                }
                _appsflyerAnalytics.SendEvent(new DesignEvent("SESSION", parameters, null, 0f));
            }
            Complete();
        }
    }
}
