/// <summary>
/// The languages the localisation sheets can hold, named as KernelSettings.LANGUAGE_CODE names them.
/// </summary>
public enum LanguageCode
{
	ES,
	EN,
	DE,
	PT,
	RU,
	IT,
	FR,
	ZH,
	ZH_TW
}
