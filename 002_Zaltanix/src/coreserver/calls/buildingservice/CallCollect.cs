/*
 * Server call for /BuildingService/Collect, carrying public productionValue and message fields.
 * Its inject method adds the session parameter and sets the command. Its ok and fail hooks only
 * call the base versions, and the nested Factory is its CallCreator.
 */
using Zenject;

using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.buildingservice
{
    /// <summary>
    /// Call collect base class
    /// </summary>
    public class CallCollect : CallBuildingsBase
    {
        public int productionValue;
        public string message = string.Empty;

        public CallCollect() : base()
        {
        }

		/// <summary>
		/// Zenject calls this after field injection, so serverSettings is set when the session
		/// parameter is added.
		/// </summary>
		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			this.command = "/BuildingService/Collect";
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

        public class Factory : CallCreator<CallCollect>
		{
			public Factory() : base()
			{
			}
	    }
	}
}
