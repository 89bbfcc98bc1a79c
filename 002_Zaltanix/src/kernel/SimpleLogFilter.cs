/*
 * Turns Unity logging on or off from GameSettings.DISABLE_LOGS when the container injects this
 * filter.
 */
using System.Diagnostics;
using Zaltanix.Messaging;
using zaltanix.corebase;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

namespace zaltanix.kernel
{
	public class SimpleLogFilter : ILogFilter
	{
		[Inject]
		private GameSettings _gameSettings;
		
		public SimpleLogFilter()
		{
		}

		[Inject]
		public void OnInject()
		{
			// Its Conditional attribute keeps this call only when UNITY_ANDROID is defined; in
			// other builds logging is left unchanged.
			SetupLogAndroid ();
		}

		public void FilterLog(string logString, string stack, LogType type)
		{
		}

		[Conditional("UNITY_EDITOR")]
		private void SetupLogEditor()
		{
			Debug.logger.logEnabled = !_gameSettings.DISABLE_LOGS;
		}

		[Conditional("UNITY_ANDROID")]
		private void SetupLogAndroid()
		{
			Debug.logger.logEnabled = Debug.isDebugBuild && !_gameSettings.DISABLE_LOGS;
		}

		[Conditional("UNITY_IOS")]
		private void SetupLogiOs()
		{
			Debug.logger.logEnabled = Debug.isDebugBuild && !_gameSettings.DISABLE_LOGS;
		}
	}
}
