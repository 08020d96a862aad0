/*
 * Holds the user's chosen language code, which is read when relabelling the search button.
 */
using System.ComponentModel.Composition;

namespace Evleria.Quavolio.SearchPlugin.Models
{
    public class UserSettings
    {
        public string LanguageCode { get; set; }

        public UserSettings()
        {
        }
    }
}
