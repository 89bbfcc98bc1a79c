// Stand-in for the Supersonic SDK's event hub (SupersonicEvents): the SDK stand-in raises these.
using System;

public static partial class SupersonicEvents
{
  public static event Action onRewardedVideoInitSuccessEvent;
  public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
  public static event Action onRewardedVideoAdOpenedEvent;
  public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
  public static event Action onRewardedVideoAdClosedEvent;
  public static event Action<bool> onVideoAvailabilityChangedEvent;
  public static event Action onVideoStartEvent;
  public static event Action onVideoEndEvent;

  internal static void RewardedVideoInitSuccess() { if (onRewardedVideoInitSuccessEvent != null) onRewardedVideoInitSuccessEvent(); }

  internal static void VideoAvailabilityChanged(bool available) { if (onVideoAvailabilityChangedEvent != null) onVideoAvailabilityChangedEvent(available); }

  /// <summary>
  /// All five events fire in this one call, in a fixed order; the real SDK raises them one by one
  /// as the video plays.
  /// </summary>
  internal static void RewardedVideoShown(SupersonicPlacement placement)
  {
    if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
    if (onVideoStartEvent != null) onVideoStartEvent();
    if (onVideoEndEvent != null) onVideoEndEvent();
    if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
    if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
  }

  internal static void Clear()
  {
    onRewardedVideoInitSuccessEvent = null; onRewardedVideoInitFailEvent = null; onRewardedVideoAdOpenedEvent = null;
    onRewardedVideoAdRewardedEvent = null; onRewardedVideoAdClosedEvent = null; onVideoAvailabilityChangedEvent = null;
    onVideoStartEvent = null; onVideoEndEvent = null;
  }
}

public class SupersonicError { }

/// <summary>
/// Empty here; the SDK's placement carries the reward's name and amount.
/// </summary>
public class SupersonicPlacement { }
