// Stand-in for Prime31's Google Cloud Messaging plug-in (GoogleCloudMessaging): registers this app
// instance with a sender id and answers one frame later through GoogleCloudMessagingManager's events,
// with the instance's registration token, or a failure when the sender id is empty.
using System;
using UnityEngine;

namespace Prime31
{
  public static partial class GoogleCloudMessaging
  {
    /// <summary>This app instance's id, as the device's push service keeps it.</summary>
    static readonly string instanceId = Guid.NewGuid().ToString("N");

    public static void register(string gcmSenderId)
    {
      Engine.nextFrame.Add(() =>
      {
        if (string.IsNullOrEmpty(gcmSenderId)) GoogleCloudMessagingManager.RegistrationFailed("INVALID_SENDER");
        else GoogleCloudMessagingManager.RegistrationSucceeded(gcmSenderId + ":" + instanceId);
      });
    }
  }
}
