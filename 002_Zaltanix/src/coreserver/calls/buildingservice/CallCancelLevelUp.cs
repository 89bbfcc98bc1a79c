/*
 * Server call for /BuildingService/CancelLevelUp. Its inject method adds the session parameter and
 * sets the command. Its ok and fail hooks pass straight through to CallBuildingsBase, and the
 * nested Factory creates instances for CallFactory.
 */
using Zenject;

using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.buildingservice
{
    /// <summary>
    /// Call cancel level up base class
    /// </summary>
    public class CallCancelLevelUp : CallBuildingsBase
    {
        public string message = string.Empty;

        public CallCancelLevelUp() : base()
        {
        }

		/// <summary>
		/// The session comes from serverSettings, which is injected before this method runs.
		/// </summary>
		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			this.command = "/BuildingService/CancelLevelUp";
		}
		protected override void OnTerminatedOk()
		{
			base.OnTerminatedOk();
		}
		protected override void OnTerminatedFail()
        {
			base.OnTerminatedFail();
        }

		//**********************************************
        //CallFactory class declaration
		//**********************************************
	
		public class Factory : CallCreator<CallCancelLevelUp>
		{
			public Factory() : base()
			{
			}
	    }
    }
}
