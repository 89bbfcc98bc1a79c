/*
 * Base for ad network adapters. Initialize stores five callbacks that subclasses invoke when an ad
 * is received, is not received, finishes, is dismissed or fails to render. VideoAdSystem calls
 * Initialize before InitializeNative on each provider.
 */
using UnityEngine;

namespace zaltanix.video
{
	public abstract class VideoAdProvider : MonoBehaviour
	{
		public delegate void OnAdFinished(string adProviderId);
		/// <summary>
		/// Parameterless, unlike VideoAdSystem.OnAdReceived(bool); it is used for every callback
		/// here except the finished one.
		/// </summary>
		public delegate void OnAdReceived();

		public VIDEO_AD_PROVIDER_ID adProviderId { get; protected set; }

		protected OnAdReceived _adReceivedCallback;
		protected OnAdReceived _adNotReceivedCallback;
		protected OnAdFinished _adFinishedCallback;
		protected OnAdReceived _adDismissedCallback;
		protected OnAdReceived _adFailedToRenderCallback;
		
		public void Initialize(OnAdReceived adReceivedCallback, OnAdReceived adNotReceivedCallback, OnAdFinished adFinishedCallback, OnAdReceived adDismissedCallback, OnAdReceived adFailedToRenderCallback)
		{
			_adReceivedCallback = adReceivedCallback;
			_adNotReceivedCallback = adNotReceivedCallback;
			_adFinishedCallback = adFinishedCallback;
			_adDismissedCallback = adDismissedCallback;
			_adFailedToRenderCallback = adFailedToRenderCallback;
		}

		public abstract void InitializeNative();

		public abstract void PreloadVideo();

		public abstract bool ShowVideo();

		public abstract bool IsVideoAvailable();
	}
}
