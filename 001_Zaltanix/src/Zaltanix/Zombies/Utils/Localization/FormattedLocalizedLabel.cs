namespace Zaltanix.Zombies.Utils.Localization
{
    /// <summary>
    /// A label whose text is a format ("{0} min"): Localize fills it with the given values, and a
    /// language change fills the new text with the same values.
    /// </summary>
    public class FormattedLocalizedLabel : LocalizedLabel
    {
        private object[] _args = new object[0];

        public void Localize(params object[] args)
        {
            _args = args ?? new object[0];
            Label.text = string.Format(LocalizedText, _args);
        }

        protected override void SwitchLanguage(LanguageCode code)
        {
            Localize(_args);
        }
    }
}
