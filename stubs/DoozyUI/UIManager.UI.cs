// Stand-in for DoozyUI's UIManager (part): notifications, shown as a line in the log for their lifetime.
using System.Collections.Generic;
using UnityEngine;

namespace DoozyUI
{
  public static partial class UIManager
  {
    /// <summary>The notifications shown so far: title and message.</summary>
    public static readonly List<string> notifications = new List<string>();

    public static void ShowNotification(string notificationName, float lifetime, bool addToNotificationQueue, string title, string message)
    {
      string text = string.IsNullOrEmpty(title) ? message : title + ": " + message;
      notifications.Add(text);
      Debug.Log("Notification " + notificationName + " (" + lifetime + " s): " + text);
    }
  }
}
