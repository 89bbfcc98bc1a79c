// Stand-in for Prime31's Google Cloud Messaging events (GoogleCloudMessagingManager), raised by the
// GoogleCloudMessaging stand-in.
using System;

namespace Prime31
{
  public static partial class GoogleCloudMessagingManager
  {
    public static event Action<string> registrationSucceededEvent;
    public static event Action<string> registrationFailedEvent;

    internal static void RegistrationSucceeded(string registrationId) { if (registrationSucceededEvent != null) registrationSucceededEvent(registrationId); }
    internal static void RegistrationFailed(string error) { if (registrationFailedEvent != null) registrationFailedEvent(error); }

    /// <summary>A fresh plug-in, as at an app start.</summary>
    public static void Clear() { registrationSucceededEvent = null; registrationFailedEvent = null; }
  }
}
