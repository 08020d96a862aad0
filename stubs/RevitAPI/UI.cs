/*
 * Stand-in for Revit's UI API (Autodesk.Revit.UI, its Events and Selection namespaces), which no
 * registry serves. It holds only the types and members the add-in calls. The host's part is played
 * by UIControlledApplication.Idle: it raises Idling with the UIApplication as sender, then runs
 * the handlers of the external events raised since the last turn, as Revit does when it is idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }

    public class ExternalCommandData
    {
    }

    public class ExternalEvent
    {
        private static readonly List<ExternalEvent> raised = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            this.handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        /// <summary>
        /// Asks the host to run the handler at its next idle turn; raising twice before then runs it once.
        /// </summary>
        public void Raise()
        {
            lock (raised)
            {
                if (!raised.Contains(this))
                {
                    raised.Add(this);
                }
            }
        }

        internal static void RunRaised(UIApplication app)
        {
            List<ExternalEvent> toRun;
            lock (raised)
            {
                toRun = raised.ToList();
                raised.Clear();
            }

            toRun.ForEach(x => x.handler.Execute(app));
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            this.Document = document;
        }

        public Document Document { get; }

        public Selection.Selection Selection { get; } = new Selection.Selection();
    }

    /// <summary>
    /// The running session; it owns the ribbon that UIControlledApplication builds on.
    /// </summary>
    public class UIApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

        public UIDocument ActiveUIDocument { get; set; }

        public IntPtr MainWindowHandle { get; set; }

        /// <summary>
        /// Throws when the tab exists, as Revit does.
        /// </summary>
        public void CreateRibbonTab(string tabName)
        {
            if (this.tabs.ContainsKey(tabName))
            {
                throw new ArgumentException("Tab " + tabName + " already exists.");
            }

            this.tabs.Add(tabName, new List<RibbonPanel>());
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            RibbonPanel panel = new RibbonPanel(panelName);
            this.GetPanels(tabName).Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => this.GetPanels(tabName).ToList();

        private List<RibbonPanel> GetPanels(string tabName)
        {
            List<RibbonPanel> panels;
            if (!this.tabs.TryGetValue(tabName, out panels))
            {
                throw new ArgumentException("Tab " + tabName + " does not exist.");
            }

            return panels;
        }
    }

    /// <summary>
    /// What an external application gets at startup; it reaches the session's UIApplication.
    /// </summary>
    public class UIControlledApplication
    {
        private readonly UIApplication application;

        public UIControlledApplication(UIApplication application)
        {
            this.application = application;
        }

        public event EventHandler<IdlingEventArgs> Idling;

        public IntPtr MainWindowHandle => this.application.MainWindowHandle;

        public void CreateRibbonTab(string tabName) => this.application.CreateRibbonTab(tabName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => this.application.CreateRibbonPanel(tabName, panelName);

        public List<RibbonPanel> GetRibbonPanels(string tabName) => this.application.GetRibbonPanels(tabName);

        /// <summary>
        /// One idle turn of the host: Idling first, then the external events raised until now.
        /// </summary>
        public void Idle()
        {
            this.Idling?.Invoke(this.application, new IdlingEventArgs());
            ExternalEvent.RunRaised(this.application);
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private List<ElementId> ids = new List<ElementId>();

        public ICollection<ElementId> GetElementIds() => this.ids.ToList();

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            this.ids = elementIds.ToList();
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }

    public class ComboBoxDropDownOpenedEventArgs : EventArgs
    {
    }

    public class ComboBoxDropDownClosedEventArgs : EventArgs
    {
    }

    public class ComboBoxCurrentChangedEventArgs : EventArgs
    {
    }
}
