/*
 * Server call for /BuildingService/Boost. Once injected, it adds the session parameter and sets
 * its command. Its ok and fail hooks only defer to the base class, and the nested Factory is a
 * CallCreator for this type.
 */
using Zenject;

using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.buildingservice
{
    /// <summary>
    /// Call boost base class
    /// </summary>
    public class CallBoost : CallBuildingsBase
    {
        public string message = string.Empty;

        public CallBoost() : base()
        {
        }

		/// <summary>
		/// Runs after Zenject fills serverSettings, so the session is read only once it is
		/// available.
		/// </summary>
		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			this.command = "/BuildingService/Boost";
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
	
		public class Factory : CallCreator<CallBoost>
		{
			public Factory() : base()
			{
			}
	    }
    }
}
