namespace Evleria.Quavolio.SearchPlugin.Configuration
{
    ///<summary>
    /// the localization configuration for different languages
    ///</summary>
    public class LocaleConfig
    {
        ///<summary>
        /// the dropdown item lable text
        ///</summary>
        public string Label { get; set; }

        ///<summary>
        /// the url
        ///</summary>
        public string Url { get; set; }

        ///<summary>
        /// the locale
        ///</summary>
        public string Locale { get; set; }
    }
}
