namespace ZalroTro.Mobile.Shared.Resources
{
    /// <summary>
    /// The languages the app offers, read from LanguageStrings.resx: each key is a culture name,
    /// each value the language's own name.
    /// </summary>
    public class LanguageStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("ZalroTro.Mobile.Shared.Resources.LanguageStrings", typeof(LanguageStrings).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
