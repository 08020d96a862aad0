/*
 * Implements the Revit external application entry point. On startup it prepares a per-user folder
 * under roaming application data, sends trace output to a fresh log file there, and builds a MEF
 * container from this assembly plus any assemblies in an extensions folder beside it. It then
 * registers shared values into that container: the container itself, the configuration fetched
 * over HTTP, the user settings read from disk, the Revit UI application and a window factory.
 * Later parts obtain these by import or through MefServiceLocator. The ribbon is built before the
 * localisation export translates it, and shutdown disposes the container found through the
 * locator.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Autodesk.Revit.UI;
using Evleria.Quavolio.SearchPlugin.Configuration;
using Evleria.Quavolio.SearchPlugin.Models;
using Evleria.Quavolio.SearchPlugin.Ribbon;
using Evleria.Quavolio.SearchPlugin.Ribbon.Localisation;
using Evleria.Quavolio.SearchPlugin.Services.Mef;
using Evleria.Quavolio.SearchPlugin.Services.Threading;
using Evleria.Quavolio.SearchPlugin.Views;
using Evleria.Quavolio.SearchPlugin.Viewmodels;

using Newtonsoft.Json;
using CP = System.ComponentModel.Composition;
using Task = System.Threading.Tasks.Task;

namespace Evleria.Quavolio.SearchPlugin
{
    class Addin : IExternalApplication, IDisposable
    {
        private CP.Hosting.CompositionContainer mefcontainer;
        private readonly HttpClient client;
        private readonly DirectoryInfo basePath;

        public string PluginName => "Quavolio Search";

        /// <summary>
        /// The HttpClient lives as long as the add-in and is reused by GetConfigurationAsync.
        /// basePath is only computed here; the folder itself is created in OnStartup.
        /// </summary>
        public Addin()
        {
            client = new HttpClient();
            basePath = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PluginName));
        }

        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                #region Create base directory
                // Refresh makes Exists reflect the disk at startup rather than the state cached
                // when the DirectoryInfo was built.
                basePath.Refresh();
                if (!basePath.Exists)
                {
                    basePath.Create();
                }
                #endregion

                #region Setup trace logging
                FileInfo logfile = new FileInfo(Path.Combine(basePath.FullName, "log.txt"));
                // Deleting the old log keeps one session per file; if the delete throws, the error
                // is swallowed so startup continues and the listener is still added.
                try
                {
                    if (logfile.Exists)
                    {
                        logfile.Delete();
                    }
                }
                catch { /* we will fail when already being traced */ }
                Trace.Listeners.Add(new TextWriterTraceListener(logfile.FullName));
                Trace.TraceInformation("Logging started.");
                Trace.TraceInformation(string.Format("`{0}` plugin, version: {1}", PluginName, Assembly.GetExecutingAssembly().GetName().Version));
                // With AutoFlush each entry is written through at once, so the log stays complete
                // if the host process ends abruptly.
                Trace.AutoFlush = true;
                #endregion

                CP.Hosting.AggregateCatalog catalog = new CP.Hosting.AggregateCatalog();
                catalog.Catalogs.Add(new CP.Hosting.AssemblyCatalog(typeof(Addin).Assembly));
                // The folder is "extensions" next to the add-in assembly; when it is absent only
                // this assembly's parts are in the catalog.
                DirectoryInfo extensionsFolder =
                    new DirectoryInfo(new FileInfo(typeof(Addin).Assembly.Location).Directory.FullName + "\\extensions");

                if (extensionsFolder.Exists)
                {
                    catalog.Catalogs.Add(new CP.Hosting.DirectoryCatalog(extensionsFolder.FullName));
                }

                #region Initiate MEF
                try
                {
                    this.mefcontainer = new CP.Hosting.CompositionContainer(catalog);
                    // ComposeParts satisfies this instance's own imports; any composition failure
                    // ends startup with Result.Failed after logging and a message box.
                    CP.AttributedModelServices.ComposeParts(this.mefcontainer, this);
                }
                catch (Exception ex)
                {
                    Trace.TraceInformation("Failed to initialize MEF container.");
                    Trace.TraceError(ex.Message);
                    Trace.TraceError(ex.StackTrace);
                    MessageBox.Show("Failed to initialize `" + PluginName + "`." + Environment.NewLine + ex.Message);
                    return Result.Failed;
                }
                // Registering the container as a value lets the locator resolve the container
                // itself, which OnShutdown relies on.
                CP.AttributedModelServices.ComposeExportedValue(this.mefcontainer, mefcontainer);
                MefServiceLocator.Initiate(this.mefcontainer);
                #endregion

                Trace.TraceInformation("Obtaining plugin configuration from API.");
                // Blocks the startup thread until the HTTP call finishes; Task.Run runs the async
                // method on the thread pool so its continuations do not need the blocked thread. A
                // failed request throws out to the outer catch and fails the whole startup.
                PluginConfiguration configuration = Task.Run(async () => await GetConfigurationAsync()).GetAwaiter().GetResult();
                CP.AttributedModelServices.ComposeExportedValue(this.mefcontainer, configuration);

                Trace.TraceInformation("Obtaining plugin settings from user folder.");
                FileInfo userFile = new FileInfo(Path.Combine(basePath.FullName, "user-settings.json"));
                // When no settings file exists, in-memory defaults with a fixed language code are
                // used and nothing is written back; an existing file is deserialized as it stands.
                UserSettings settings = userFile.Exists
                    ? JsonConvert.DeserializeObject<UserSettings>(File.ReadAllText(userFile.FullName))
                    : new UserSettings { LanguageCode = "nl-BE" };
                CP.AttributedModelServices.ComposeExportedValue(this.mefcontainer, settings);

                Trace.TraceInformation("Setting up ribbon.");
                // The ribbon must exist before the IRibbonLocalisation export is asked to
                // translate it, so these two steps keep this order.
                RibbonBuilder.BuildRibbon(application);

                Trace.TraceInformation("Translating ribbon using user language settings.");
                IRibbonLocalisation localisation = this.mefcontainer.GetExport<IRibbonLocalisation>().Value;
                localisation.Translate();

                // WindowController imports these two values by the contract names "REVITUIAPP" and
                // "CONTENTWINDOW"; the factory yields a new ContentWindow on each call, so every
                // shown view model gets its own window.
                CP.AttributedModelServices.ComposeExportedValue(mefcontainer, "REVITUIAPP", application);
                CP.AttributedModelServices.ComposeExportedValue<Func<Window>>(mefcontainer, "CONTENTWINDOW", () => new ContentWindow());

                // we give the plugin its own message loop
                IThreadDispatcher dispatcher = this.mefcontainer.GetExport<IThreadDispatcher>().Value;

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Any exception not handled above, such as a failed configuration download or an
                // unreadable settings file, is logged and shown here before startup reports
                // failure.
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                MessageBox.Show("Failed to load plugin, " + ex.Message);
                return Result.Failed;
            }
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            try
            {
                // The container is found through the locator rather than the field, using the
                // exported value registered during startup.
                CP.Hosting.CompositionContainer container = MefServiceLocator.Instance.GetInstance<CP.Hosting.CompositionContainer>();
                container.Dispose();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error shutting down plugin");
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);
                return Result.Failed;
            }
        }

        /// <summary>
        /// EnsureSuccessStatusCode throws on a non-success status; otherwise ReadAsAsync
        /// deserializes the response body into PluginConfiguration.
        /// </summary>
        private async Task<PluginConfiguration> GetConfigurationAsync()
        {
            var uri = "https://plugins-api.example/api/QuavolioSearch/configuration";
            var response = await client.GetAsync(uri);
            response.EnsureSuccessStatusCode();
            var configuration = await response.Content.ReadAsAsync<PluginConfiguration>();
            return configuration;
        }

        #region dispose
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Nulling the field makes any later Dispose call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mefcontainer != null)
                {
                    this.mefcontainer.Dispose();
                    this.mefcontainer = null;
                }
            }
        }
        #endregion
    }
}
