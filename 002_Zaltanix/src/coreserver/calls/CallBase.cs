using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Zenject;
using Zaltanix.Kernel;
using zaltanix.json;
using zaltanix.coreserver.engine;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// The base of every server call: a command and its parameters. Call sends it through the web
	/// engine; the answer's data fills the call's public fields, then OnTerminatedOk and onOk run
	/// (and OnCallBaseOk is published), or, on an error code, OnTerminatedFail and onFail.
	/// </summary>
	public abstract class CallBase
	{
		/// <summary>
		/// The code of an answer that never came (no server, no connection).
		/// </summary>
		public const int NO_ANSWER = -1;

		[Inject]
		protected IWebCallEngine _webCallEngine;
		[Inject]
		protected IJsonSystem _jsonSystem;
		[Inject]
		protected IMessageBusGlobalSubscriber _messageBus;

		[JsonIgnore]
		public string command;

		[JsonIgnore]
		public Dictionary<string, string> callParameters = new Dictionary<string, string>();

		[JsonIgnore]
		public int errorCode;

		private Action<CallBase> _onOk;
		private Action<CallBase> _onFail;

		public void AddParameter(string key, string value)
		{
			callParameters[key] = value;
		}

		public void Call(Action<CallBase> onOk, Action<CallBase> onFail)
		{
			_onOk = onOk;
			_onFail = onFail;
			_webCallEngine.Send(this);
		}

		/// <summary>
		/// The engine gives the answer: its error code (0 is success) and its data as JSON.
		/// </summary>
		public void OnAnswer(int answerCode, string data)
		{
			errorCode = answerCode;
			if (errorCode == 0)
			{
				if (!string.IsNullOrEmpty(data))
				{
					_jsonSystem.PopulateObject(data, this);
				}
				OnTerminatedOk();
				if (_onOk != null)
				{
					_onOk(this);
				}
				_messageBus.Notify<OnCallBaseOk>(new OnCallBaseOk(this));
			}
			else
			{
				OnTerminatedFail();
				if (_onFail != null)
				{
					_onFail(this);
				}
			}
		}

		protected virtual void OnTerminatedOk()
		{
		}

		protected virtual void OnTerminatedFail()
		{
		}
	}
}
