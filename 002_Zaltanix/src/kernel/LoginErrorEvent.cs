/*
 * Carries a login result and an error code as a bus event; both values are stored exactly as
 * passed.
 */
using UnityEngine;
using Zaltanix;

namespace zaltanix.kernel
{
	public struct LoginErrorEvent : Zaltanix.Messaging.IMessageBusEvent
	{
		public int result;
		public int errorCode;

		public LoginErrorEvent (int newResult, int newErrorCode)
		{
			result = newResult;
			errorCode = newErrorCode;
		}
	}
}
