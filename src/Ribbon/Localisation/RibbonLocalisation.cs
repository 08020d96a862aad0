/*
 * Relabels the search ribbon button with the label of the user's chosen language. Translate does
 * no ribbon work itself; it queues an action with the injected event manager, and that manager
 * later runs the action with a UIApplication. When the action runs, it fetches the plugin
 * configuration and the user settings from the MEF service locator.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

using ICommand = System.Windows.Input.ICommand;
using Binding = System.Windows.Data.Binding;

using Autodesk.Revit.UI;

using Evleria.Quavolio.SearchPlugin.Properties;
using Evleria.Quavolio.SearchPlugin.Models;
using Evleria.Quavolio.SearchPlugin.Services.Mef;
using Evleria.Quavolio.SearchPlugin.Configuration;
using Evleria.Quavolio.SearchPlugin.Services.EventManager;

namespace Evleria.Quavolio.SearchPlugin.Ribbon.Localisation
{
    [Export(typeof(IRibbonLocalisation))]
    class RibbonLocalisation : IRibbonLocalisation
    {
        private readonly IRevitExternalEventManager eventManager;

        [ImportingConstructor]
        public RibbonLocalisation(IRevitExternalEventManager eventManager)
        {
            this.eventManager = eventManager;
        }

        public void Translate()
        {
            QueueItemAction queueItemAction = new QueueItemAction()
            {
                ActionToExecute = (UIApplication app) =>
                {
                    var configuration = MefServiceLocator.Instance.GetInstance<PluginConfiguration>();

                    // The button is found by tab "Quavolio", panel "Tools" and item name. If it is
                    // absent, for example because the ribbon has not been built, the label is left
                    // unchanged.
                    var searchBtn = app.GetRibbonItem<Autodesk.Revit.UI.RibbonButton>("Quavolio", "Tools", "CommandQuavolioSearch");

                    if (searchBtn == null)
                    {
                        return;
                    }

                    var settings = MefServiceLocator.Instance.GetInstance<UserSettings>();
                    // The locale match ignores case, so the setting "en-us" matches a configured
                    // "en-US". The first match wins, and no match leaves the label as it is.
                    var language = configuration.Locales.FirstOrDefault(x => x.Locale.Equals(settings.LanguageCode, System.StringComparison.OrdinalIgnoreCase));

                    if (language == null)
                    {
                        return;
                    }

                    searchBtn.ItemText = language.Label;
                }
            };

            eventManager.EnqueueItem(queueItemAction);
        }
    }
}
