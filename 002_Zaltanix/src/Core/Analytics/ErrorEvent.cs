/*
 * Immutable error report with a name, one of five severity levels and a message; neither the
 * Facebook nor the AppsFlyer provider matches this type.
 */
namespace Zaltanix.Core.Analytics
{
	public class ErrorEvent : IEvent
	{
		public enum ESeverity
		{
			Info,
			Warning,
			Error,
			Critical,
			Debug
		}

		public readonly string Name;
		public readonly ESeverity Severity;
		public readonly string Message;

		public ErrorEvent(string name, ESeverity severity, string message)
		{
			Name = name;
			Severity = severity;
			Message = message;
		}
	}
}
