using System.Linq;
using UnityEngine;
using Zenject;
using Zaltanix.Kernel;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.json;
using zaltanix.kernel;
using zaltanix.taskmanager;

namespace zaltanix.coreserver
{
	/// <summary>
	/// Boot task: logs the device's player in. The answer fills the static catalog (then cached on
	/// the device), the local user and the local player's state, and sets the session; then
	/// LoginOkEvent is published and the task completes. A refused login publishes LoginErrorEvent
	/// and the task never completes, so the boot does not go on.
	/// </summary>
	public class TaskLogin : Task
	{
		public const int LOGIN_FAILED = -1;

		[Inject]
		private CallLogin.Factory _callLoginFactory;
		[Inject]
		private CoreServerSettings _settings;
		[Inject]
		private IJsonSystem _jsonSystem;
		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;
		[Inject]
		private IGameStaticModel _staticModel;
		[Inject(Id = "localplayer")]
		private UserModel _user;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _dynamicModel;

		protected override void DoStart()
		{
			var call = _callLoginFactory.Create();
			call.PlayerId = _staticModel.LocalUserId;
			call.Call(OnLoginOk, OnLoginFail);
		}

		private void OnLoginOk(CallBase callObject)
		{
			var call = (CallLogin)callObject;
			_settings.session = call.session;
			_staticModel.LocalUserId = call.id_user;
			if (call.staticData != null)
			{
				_jsonSystem.PopulateObject(call.staticData.ToString(), _staticModel);
				_staticModel.Save();
			}
			if (call.user != null)
			{
				_jsonSystem.PopulateObject(call.user.ToString(), _user);
			}
			if (call.player != null)
			{
				_jsonSystem.PopulateObject(call.player.ToString(), _dynamicModel);
			}

			Debug.Log("Logged in as " + call.id_user + "; resources: " +
				string.Join(", ", _user.resources.Select(r => r.Key + "=" + r.Value.Value).ToArray()));
			_messageBus.Notify<LoginOkEvent>(new LoginOkEvent());
			Complete();
		}

		private void OnLoginFail(CallBase call)
		{
			Debug.LogError("LOGIN FAILED. ERROR CODE " + call.errorCode);
			_messageBus.Notify<LoginErrorEvent>(new LoginErrorEvent(LOGIN_FAILED, call.errorCode));
		}
	}
}
