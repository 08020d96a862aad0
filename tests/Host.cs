using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using CefSharp;
using Evleria.Quavolio.SearchPlugin.ExposedFunctions;
using Evleria.Quavolio.SearchPlugin.Models;
using Evleria.Quavolio.SearchPlugin.Services.EventManager;
using Evleria.Quavolio.SearchPlugin.Services.Mef;
using Evleria.Quavolio.SearchPlugin.Services.RevitHandlers;

namespace Evleria.Quavolio.SearchPlugin.Tests
{
    /// <summary>
    /// The add-in's parts joined as Addin.OnStartup joins them, over a TypeCatalog since an
    /// AssemblyCatalog over the add-in fails under Mono. MefServiceLocator takes one container a
    /// process, so the tests that go through it share this one.
    /// </summary>
    internal static class Host
    {
        public static readonly UserSettings Settings = new UserSettings { LanguageCode = "de" };

        public static readonly CompositionContainer Container = Compose(
            new UIControlledApplication(new UIApplication()),
            typeof(ExposedJavascriptFunctions), typeof(RevitHandler), typeof(RevitExternalEventManager));

        static Host()
        {
            MefServiceLocator.Initiate(Container);
        }

        public static CompositionContainer Compose(UIControlledApplication application, params Type[] parts)
        {
            CompositionContainer container = new CompositionContainer(new TypeCatalog(parts));
            AttributedModelServices.ComposeExportedValue(container, Settings);
            AttributedModelServices.ComposeExportedValue(container, "REVITUIAPP", application);
            return container;
        }
    }

    /// <summary>
    /// A promise callback of the page, recording each call.
    /// </summary>
    internal class Callback : IJavascriptCallback
    {
        public bool IsDisposed { get; set; }

        public List<object[]> Calls { get; } = new List<object[]>();

        public Task ExecuteAsync(params object[] parms)
        {
            this.Calls.Add(parms);
            return Task.CompletedTask;
        }
    }
}
