/*
 * Runs Revit queries for the search panel and handles the user's language choice and web links.
 * GetSelectedElement hands a function to the external event manager, so the Revit API is touched
 * only when that manager runs it. It returns a started task that blocks on the item's Completed
 * signal. SetLanguage updates the shared UserSettings, writes them to disk and then relabels the
 * ribbon.
 */
namespace Evleria.Quavolio.SearchPlugin.Services.RevitHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using DTO;
    using EventManager;
    using Mef;
    using Models;
    using Newtonsoft.Json;
    using System.Diagnostics;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System.IO;
    using Ribbon.Localisation;

    [Export(typeof(IRevitHandler))]    
    internal class RevitHandler : IRevitHandler
    {
        private readonly IRevitExternalEventManager eventManager;

        [ImportingConstructor]
        public RevitHandler(IRevitExternalEventManager eventManager)
        {
            this.eventManager = eventManager;
        }

        public Task<SelectedElement> GetSelectedElement()
        {
            QueueItemFunction<SelectedElement> item = new QueueItemFunction<SelectedElement>
            {
                FunctionToExecute = (app, cancel) =>
                {
                    ICollection <Autodesk.Revit.DB.ElementId > dbElementIds = app.ActiveUIDocument.Selection.GetElementIds();

                    Autodesk.Revit.DB.Element dbElement = null;

                    // The task result is null unless exactly one element is selected, so the panel
                    // gets nothing for an empty or multiple selection.
                    if (dbElementIds.Count() != 1) // No element or multiple elements selected
                    { return null; }

                    //If one element is selected, create dbElement
                    if (dbElementIds.Count() == 1)
                    {
                        dbElement = app.ActiveUIDocument.Document.GetElement(dbElementIds.FirstOrDefault());
                    }
                    
                    List<string> materialNames = new List<string>();

                    // false leaves out paint materials; each material id is resolved to its
                    // element so its Name can be read.
                    foreach (var i in dbElement.GetMaterialIds(false))
                    {
                        materialNames.Add(app.ActiveUIDocument.Document.GetElement(i).Name);
                    }

                    return dbElement.CreateDtoForSelection(materialNames);
                }
            };

            eventManager.EnqueueItem(item);


            // The wait runs on a thread-pool thread, not on the caller's. If EnqueueItem ran the
            // item inline, Completed is already signalled and the wait returns at once. An
            // exception from the function is rethrown here and faults the task.
            Task<SelectedElement> task = new Task<SelectedElement>(() =>
            {
                item.Completed.WaitOne(System.Threading.Timeout.Infinite);
                item.ReThrowIfNeeded();
                return item.Result;
            });

            task.Start();
            return task;
        }

        public string GetLanguage()
        {
            UserSettings settings = MefServiceLocator.Instance.GetInstance<UserSettings>();
            return settings.LanguageCode;
        }

        public void SetLanguage(string locale)
        {
            UserSettings settings = MefServiceLocator.Instance.GetInstance<UserSettings>();
            settings.LanguageCode = locale;

            string userSettingsFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Overwrites any earlier file. The Quavolio Search folder must already exist, or
            // CreateText throws.
            using (StreamWriter file = File.CreateText(Path.Combine(userSettingsFolderPath, "Quavolio Search", "user-settings.json")))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, settings);
            }

            IRibbonLocalisation localizer = MefServiceLocator.Instance.GetInstance<IRibbonLocalisation>();
            localizer.Translate();            
        }
        
        public void OpenURL(string url)
        {
            Uri uri;
            // Only absolute http or https addresses are opened, through the shell's default
            // handler; anything else is ignored without an error.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                Process.Start(url);
        }

        
    }
}
