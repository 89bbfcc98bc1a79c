/*
 * Switches the game language at startup to the forced language from kernel settings, or else to
 * the device language. Failures are only logged, and the task completes either way.
 */
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Utils;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskInitLocale : Task
	{
		[Inject]
		private KernelSettings _kernelSettings;

		protected override void DoStart()
		{
			dontRunAgain = true;
			try
			{
				LanguageCode language = GetRequiredLanguage();
				bool succeed = Language.SwitchLanguage(language);
				if (!succeed)
				{
					Debug.LogError("Local localization loading failed");
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError("Local localization loading exception: " + e.Message);
			}
			Complete();
		}

		private LanguageCode GetRequiredLanguage()
		{
			LanguageCode language;
			// DISABLED means no forced language. Any other value is mapped to LanguageCode by
			// member name, so it needs a LanguageCode member of the same name, or Parse throws and
			// DoStart logs the exception.
			if (_kernelSettings.forcedLanguage == KernelSettings.LANGUAGE_CODE.DISABLED)
			{
				// 如果没用强制使用的语言，使用设备自带的语言
				SystemLanguage sysLanguage = LanguageUtil.GetDeviceLanguage();
				language = LanguageUtil.GetLanguageCode(sysLanguage);
			}
			else
			{
				// 如果强制使用某种语言，那么就使用强制的语言
				language = (LanguageCode)System.Enum.Parse(typeof(LanguageCode), _kernelSettings.forcedLanguage.ToString());
			}
			return language;
		}
	}
}
