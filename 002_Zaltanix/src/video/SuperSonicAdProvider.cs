/*
 * Adapts the Supersonic rewarded-video SDK to VideoAdProvider. InitializeNative hooks the SDK's
 * static events and starts the agent with the platform game id and the local player's id. Those
 * events then feed the callbacks set by Initialize, so Initialize must be called first.
 * PreloadVideo polls the SDK until a video is available, while ShowVideo relies on the flag kept
 * by the availability event.
 */
using System.Collections;
using zaltanix.corebase.user;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
	public class SuperSonicAdProvider : VideoAdProvider
	{
		[Inject]
		private SuperSonicSettings _settings;

		[Inject(Id = "localplayer")]
		public UserModel _userModel;

		/// <summary>
		/// Written only by the SDK's availability event and read by ShowVideo.
		/// </summary>
		private bool _rewardedVideoAvailability;
		private Coroutine _doPreloadVideoCoroutine;

		private void Awake()
		{
			// Fixed id that VideoAdSystem's server order matches; it is also reported as text when
			// a reward is granted.
			adProviderId = VIDEO_AD_PROVIDER_ID.SSONIC;
		}

		public override void InitializeNative()
		{
			SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
			SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
			SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
			SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
			SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
			SupersonicEvents.onVideoStartEvent += VideoStartEvent;
			SupersonicEvents.onVideoEndEvent += VideoEndEvent;
			Supersonic.Agent.start();
			Supersonic.Agent.initRewardedVideo(_settings.gameId, _userModel.Id);
			Supersonic.Agent.shouldTrackNetworkState(true);
		}

		/// <summary>
		/// Any poll already running is stopped, so only one loop reports at a time.
		/// </summary>
		public override void PreloadVideo()
		{
			if(_doPreloadVideoCoroutine != null)
			{
				StopCoroutine(_doPreloadVideoCoroutine);
				_doPreloadVideoCoroutine = null;
			}

			_doPreloadVideoCoroutine = StartCoroutine(DoPreloadVideo());
		}

		/// <summary>
		/// Checks every 0.1 seconds with no time limit, then calls the received callback once; this
		/// loop never reports a missing ad.
		/// </summary>
		private IEnumerator DoPreloadVideo()
		{
			while (!Supersonic.Agent.isRewardedVideoAvailable())
			{
				yield return new WaitForSeconds(0.1f);
			}
			if (_adReceivedCallback != null)
			{
				_adReceivedCallback();
			}
		}

		/// <summary>
		/// Returning true tells VideoAdSystem a show was requested, which stops it from trying
		/// further providers.
		/// </summary>
		public override bool ShowVideo()
		{
			if (_rewardedVideoAvailability)
			{
				Supersonic.Agent.showRewardedVideo();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Forwards Unity's pause and resume to the SDK.
		/// </summary>
		private void OnApplicationPause(bool isPaused)
		{
			if (isPaused)
				Supersonic.Agent.onPause();
			else
				Supersonic.Agent.onResume();
		}

		private void RewardedVideoInitSuccessEvent()
		{
		}

		/// <summary>
		/// An init failure is reported as a render failure, which VideoAdSystem treats as a failed
		/// show and follows with a new preload.
		/// </summary>
		private void RewardedVideoInitFailEvent(SupersonicError error)
		{
			if (_adFailedToRenderCallback != null)
			{
				_adFailedToRenderCallback();
			}
		}

		private void RewardedVideoAdOpenedEvent()
		{
		}

		private void RewardedVideoAdClosedEvent()
		{
		}

		private void VideoAvailabilityChangedEvent(bool available)
		{
			_rewardedVideoAvailability = available;
		}

		private void VideoStartEvent()
		{
		}

		private void VideoEndEvent()
		{
		}

		/// <summary>
		/// The reward event is what counts as a finished view; the provider id enum is passed as
		/// its string.
		/// </summary>
		private void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
		{
			if (_adFinishedCallback != null)
			{
				_adFinishedCallback(adProviderId.ToString());
			}
		}

		/// <summary>
		/// Queries the SDK directly, unlike ShowVideo, which reads the cached flag.
		/// </summary>
		public override bool IsVideoAvailable()
		{
			return Supersonic.Agent.isRewardedVideoAvailable();
		}
	}
}
