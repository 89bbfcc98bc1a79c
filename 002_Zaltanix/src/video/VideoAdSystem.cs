/*
 * Coordinates rewarded video ads across several provider components, with a daily cap on watched
 * videos kept in PlayerPrefs. Initialize resets the count when the server date has moved on,
 * builds the provider order from configuration and wires each provider's callbacks. PreloadVideo
 * asks all providers to load and answers from their replies. ShowVideo tries providers in order
 * until one starts, and the Handle methods turn provider events into analytics, count updates and
 * the caller's callback.
 */
using UnityEngine;
using Zenject;
using zaltanix.corebase;
using zaltanix.coreserver.controllers;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Core.Game.Utils;

namespace zaltanix.video
{
	public class VideoAdSystem : MonoBehaviour
	{
		private const string KEY_WATCHED_VIDEOS = "VideoAdSystem_watchedVideos";
		private const string KEY_LAST_WATCHED_VIDEOS_RESET_DATE = "VideoAdSystem_lastWatchedVideosResetDate";

		public VideoAdProvider[] adProviders;

		[Inject]
		private IGameStaticModel _gameStaticModel;

		[Inject]
		private ServerTimeController _serverTime;

		[Inject]
		private IAnalyticsProvider _analyticsProvider;

		private OnAdReceived _adReceivedCallback;
		private OnAdReceived _adShownCallback;
		/// <summary>
		/// Replies since the last preload, received or not; compared with adProviders.Length to
		/// tell when every provider has answered.
		/// </summary>
		private int _adProviderReplies;
		/// <summary>
		/// Set once a round's Available or NoVideos event is sent, so at most one of them goes out
		/// per round.
		/// </summary>
		private bool _adProviderTracked;
		private string _location;
		private bool _showingVideo;
		private VIDEO_AD_PROVIDER_ID[] _adProvidersOrder;

		public int watchedVideos
		{
			get
			{
				return PlayerPrefs.GetInt(KEY_WATCHED_VIDEOS, 0);
			}
			set
			{
				PlayerPrefs.SetInt(KEY_WATCHED_VIDEOS, value);
			}
		}

		/// <summary>
		/// With max_daily_video_ads at 5, a count of 5 or more blocks both preloads and shows.
		/// </summary>
		public bool IsMaxWatchedVideosReached()
		{
			var configuration = _gameStaticModel.GetConfiguration();
			bool isReached = watchedVideos >= configuration.max_daily_video_ads;
			return isReached;
		}

		private System.DateTime lastWatchedVideosResetDate
		{
			// With no stored key, the first read stores the current server time, so a first run's
			// Initialize sees the same day and does not reset.
			get
			{
				if(!PlayerPrefs.HasKey(KEY_LAST_WATCHED_VIDEOS_RESET_DATE))
				{
					lastWatchedVideosResetDate = _serverTime.GetServerTime();
				}
				var time = PlayerPrefs.GetInt(KEY_LAST_WATCHED_VIDEOS_RESET_DATE);
				var date = time.ToDate();
				return date;
			}

			// Stored as an int timestamp through ToTimestamp and read back through ToDate.
			set
			{
				var time = value.ToTimestamp();
				PlayerPrefs.SetInt(KEY_LAST_WATCHED_VIDEOS_RESET_DATE, time);
			}
		}

		public void Initialize()
		{
			var currentDate = _serverTime.GetServerTime();
			// The year check catches a change that keeps the day number, such as day 40 of one
			// year and day 40 of the next.
			if(lastWatchedVideosResetDate.DayOfYear != currentDate.DayOfYear || lastWatchedVideosResetDate.Year != currentDate.Year)
			{
				lastWatchedVideosResetDate = currentDate;
				watchedVideos = 0;
			}

			var configuration = _gameStaticModel.GetConfiguration();
			// Names that parse to the NONE fallback are dropped; an empty result makes DoShowVideo
			// use the inspector order.
			var rawProvidersOrder = configuration.video_ad_providers_order;
			var availableProviders = new System.Collections.Generic.List<VIDEO_AD_PROVIDER_ID>(rawProvidersOrder.Length);
			for(int i = 0; i < rawProvidersOrder.Length; i++)
			{
				var rawProvider = rawProvidersOrder[i];
				var provider = rawProvider.ToEnum<VIDEO_AD_PROVIDER_ID>(VIDEO_AD_PROVIDER_ID.NONE);
				if(provider != VIDEO_AD_PROVIDER_ID.NONE)
				{
					availableProviders.Add(provider);
				}
			}
			_adProvidersOrder = availableProviders.ToArray();

			for(int i = 0; i < adProviders.Length; i++)
			{
				var adProvider = adProviders[i];
				// Callbacks are set before InitializeNative so that events raised from it reach
				// these handlers.
				adProvider.Initialize(HandleAdReceived, HandleAdNotReceived, HandleAdFinished, HandleAdDismissed, HandleAdFailedToRender);
				adProvider.InitializeNative();
			}
		}

		/// <summary>
		/// Answers false at once when ads are disabled or capped; otherwise HandleAdReceived or
		/// HandleAdNotReceived answers later.
		/// </summary>
		public void PreloadVideo(OnAdReceived newAdReceivedCallback)
		{
			Debug.Log("PreloadVideo");
			var configuration = _gameStaticModel.GetConfiguration();

			if (!configuration.video_ads_enabled)
			{
				if (newAdReceivedCallback != null)
				{
					newAdReceivedCallback(false);
				}
				return;
			}

			// A new round starts here, before the cap check, so reply counting restarts even when
			// the cap refuses the call.
			_adProviderReplies = 0;
			_adProviderTracked = false;
			if (IsMaxWatchedVideosReached())
			{
				Debug.Log("MaxVideosReached");
				if (newAdReceivedCallback != null)
				{
					newAdReceivedCallback(false);
				}
				return;
			}
			// The callback is stored only past the cap check; a call refused by the cap gets false
			// at once.
			_adReceivedCallback = newAdReceivedCallback;
			Debug.Log("MaxVideosReached FALSE");
			for (int i = 0; i < adProviders.Length; i++)
			{
				var adProvider = adProviders[i];
				adProvider.PreloadVideo();
			}
		}

		public void ShowVideo(string location, OnAdReceived newAdShownCallback = null)
		{
			Debug.Log("ShowVideo");
			var configuration = _gameStaticModel.GetConfiguration();

			if (!configuration.video_ads_enabled)
			{
				if (newAdShownCallback != null)
				{
					newAdShownCallback(false);
				}
				return;
			}

			// The cap also logs a MaxVideos analytics event.
			if (IsMaxWatchedVideosReached())
			{
				_analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.MaxVideos, location));
				if (newAdShownCallback != null)
				{
					newAdShownCallback(false);
				}
				return;
			}

			// Stored before the busy check, so a call during a show changes the location reported
			// for that show, while its own callback is never called.
			_location = location;

			if (_showingVideo)
			{
				return;
			}

			// The flag stays set until a Handle method, or a search that finds no provider able to
			// show, clears it.
			_adShownCallback = newAdShownCallback;
			_showingVideo = true;
			DoShowVideo();
		}

		private void DoShowVideo()
		{
			Debug.Log("DoShowVideo");
			if(_adProvidersOrder != null && _adProvidersOrder.Length > 0)
			{
				ShowVideoInServerOrder();
			}
			else
			{
				ShowVideoInDefaultOrder();
			}
		}

		private void ShowVideoInServerOrder()
		{
			// Ids with no matching component are skipped; if no provider can show, the request ends
			// with false.
			for(int i = 0; i < _adProvidersOrder.Length; i++)
			{
				var provider = _adProvidersOrder[i];
				for(int j = 0; j < adProviders.Length; j++)
				{
					var adProvider = adProviders[j];
					if(adProvider.adProviderId == provider)
					{
						var isShowingAd = adProvider.ShowVideo();
						if(isShowingAd)
						{
							return;
						}
					}
				}
			}
			_showingVideo = false;
			if (_adShownCallback != null)
			{
				_adShownCallback(false);
			}
		}

		/// <summary>
		/// Follows the inspector array order; the first provider that starts a show ends the
		/// search.
		/// </summary>
		private void ShowVideoInDefaultOrder()
		{
			for (int i = 0; i < adProviders.Length; i++)
			{
				var adProvider = adProviders[i];
				var isShowingAd = adProvider.ShowVideo();
				if (isShowingAd)
				{
					return;
				}
			}
			_showingVideo = false;
			if (_adShownCallback != null)
			{
				_adShownCallback(false);
			}
		}

		/// <summary>
		/// Only the first received reply of a round reaches the caller, because the callback is
		/// cleared after use; with two providers loading, the caller hears true once.
		/// </summary>
		private void HandleAdReceived()
		{
			Debug.Log("HandleAdReceived");
			_showingVideo = false;
			_adProviderReplies++;
			if(!_adProviderTracked)
			{
				_adProviderTracked = true;
				_analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Available));
			}
			if (_adReceivedCallback != null)
			{
				_adReceivedCallback(true);
				_adReceivedCallback = null;
			}
		}

		/// <summary>
		/// With three failing providers, the first two replies change nothing and the third sends
		/// NoVideos and answers false. If one had loaded first, Available was already sent and the
		/// callback cleared.
		/// </summary>
		private void HandleAdNotReceived()
		{
			Debug.Log("HandleAdNotReceived");

			_adProviderReplies++;
			if (_adProviderReplies == adProviders.Length && !_adProviderTracked)
			{
				_adProviderTracked = true;
				_analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.NoVideos));
			}

			// During a show, a failure ends the show with false and leaves the preload callback as
			// it is.
			if (_showingVideo)
			{
				_showingVideo = false;
				if (_adShownCallback != null)
				{
					_adShownCallback(false);
				}
			}
			else if (_adReceivedCallback != null && _adProviderReplies == adProviders.Length)
			{
				_adReceivedCallback(false);
			}
			// A preload fails only once every provider has replied, as a later one may still
			// succeed.
			if (_adProviderReplies == adProviders.Length)
			{
				_adReceivedCallback = null;
			}
		}

		/// <summary>
		/// Only a reward counts toward the cap; the next ad is preloaded before the caller hears
		/// true.
		/// </summary>
		private void HandleAdFinished(string adProviderId)
		{
			Debug.Log("HandleAdFinished");
			_showingVideo = false;
			_analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Saw, _location, adProviderId));
			watchedVideos++;

			// A null callback leaves provider replies to this preload only to analytics.
			PreloadVideo(null);

			if (_adShownCallback != null)
			{
				_adShownCallback(true);
			}
		}

		/// <summary>
		/// A dismissal is not counted toward the daily cap.
		/// </summary>
		private void HandleAdDismissed()
		{
			Debug.Log("HandleAdDismissed");
			_showingVideo = false;
			_analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Cancelled, _location));
			PreloadVideo(null);
			if (_adShownCallback != null)
			{
				_adShownCallback(false);
			}
		}

		/// <summary>
		/// Works like a dismissal but sends no analytics event.
		/// </summary>
		private void HandleAdFailedToRender()
		{
			Debug.Log("HandleAdFailedToRender");
			_showingVideo = false;
			PreloadVideo(null);
			if (_adShownCallback != null)
			{
				_adShownCallback(false);
			}
		}

		/// <summary>
		/// Result delegate for both preload and show requests; success is true only when an ad
		/// loaded or was fully watched.
		/// </summary>
		public delegate void OnAdReceived(bool success);
	}
}
