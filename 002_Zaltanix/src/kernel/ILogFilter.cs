/*
 * Takes a Unity log entry, with its stack trace and type, to filter.
 */
using UnityEngine;

namespace zaltanix.kernel
{
	public interface ILogFilter
	{
		void FilterLog(string logString, string stack, LogType type);
	}
}
