/*
 * Call whose command is "echo". It carries a message field and a write-only voice value that is
 * stored in callParameters.
 */
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using zaltanix.security;

namespace zaltanix.coreserver.calls
{
	public class CallEcho : CallBase
	{
        public string message = string.Empty;
		public CallEcho() 
		{
			command = "echo";
		}

        [JsonIgnore]
        public string voice
        {
            set { callParameters.Add("voice", value); }
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }

        /// <summary>
        /// Binding this nested factory registers CallEcho with CallFactory through CallCreator.
        /// </summary>
        public class Factory : CallCreator<CallEcho> { }
    }
}
