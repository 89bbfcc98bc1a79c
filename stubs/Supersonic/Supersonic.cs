// Stand-in for the Supersonic (ironSource) rewarded-video SDK: after initRewardedVideo a video is
// available; showing it plays through at once (opened, start, end, rewarded, closed) and the next video
// is available again afterwards.
using UnityEngine;

public partial class Supersonic
{
  public static readonly Supersonic Agent = new Supersonic();

  bool initialized, available, paused;
  public string appKey, userId;
  /// <summary>How many videos were shown to the end.</summary>
  public int shown;

  public void start() { }

  public void initRewardedVideo(string key, string user)
  {
    appKey = key;
    userId = user;
    initialized = true;
    SupersonicEvents.RewardedVideoInitSuccess();
    SetAvailable(true);
  }

  public void shouldTrackNetworkState(bool track) { }

  public bool isRewardedVideoAvailable() { return initialized && available && !paused; }

  public void showRewardedVideo()
  {
    if (!isRewardedVideoAvailable()) return;
    SetAvailable(false);
    Debug.Log("#Supersonic# showing a rewarded video");
    SupersonicEvents.RewardedVideoShown(new SupersonicPlacement());
    shown++;
    SetAvailable(true);
  }

  public void onPause() { paused = true; }
  public void onResume() { paused = false; }

  void SetAvailable(bool value)
  {
    available = value;
    SupersonicEvents.VideoAvailabilityChanged(value);
  }

  /// <summary>A fresh SDK, as at an app start: not initialised, no handlers.</summary>
  public static void Reset()
  {
    Agent.initialized = Agent.available = Agent.paused = false;
    Agent.shown = 0;
    SupersonicEvents.Clear();
  }
}
