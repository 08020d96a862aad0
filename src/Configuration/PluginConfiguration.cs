using System.Collections.Generic;

namespace Evleria.Quavolio.SearchPlugin.Configuration
{
    ///<summary>
    /// the plugin configuration
    ///</summary>
    public class PluginConfiguration
    {
        ///<summary>
        /// the selection changed event name
        ///</summary>
        public string SelectionChangedEvent { get; set; }

        ///<summary>
        /// the command name
        ///</summary>
        public string Command { get; set; }

        ///<summary>
        /// the locale configurations
        ///</summary>
        public List<LocaleConfig> Locales { get; set; }

        /// <summary>
        /// Initial width of the popup
        /// </summary>
        public int? InitialWidth { get; set; }

        /// <summary>
        /// Initial height of the popup
        /// </summary>
        public int? InitialHeight { get; set; }
    }
}
