using System;
using System.Diagnostics;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evleria.Quavolio.SearchPlugin.Controllers;
using Evleria.Quavolio.SearchPlugin.Ribbon;
using Evleria.Quavolio.SearchPlugin.Services.Mef;

namespace Evleria.Quavolio.SearchPlugin.Commands
{
    /// <summary>
    /// The main command to open the quavolio search plugin
    /// </summary>
    [Button("Quavolio", "Tools", "CommandQuavolioSearch", "QuavoLio Search",
        Image = "Resources.tv_16.png", LargeImage = "Resources.tv_32.png", Order = 2, PanelIndex = 2)]
    [Transaction(TransactionMode.Manual)]
    public class QuavolioSearchCommand : IExternalCommand, IExternalCommandAvailability
    {
        /// <summary>
        /// Execute the main search funtion.
        /// </summary>
        /// <param name="commandData">the command data</param>
        /// <param name="message">a message to the user</param>
        /// <param name="elements">the selected elements</param>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                var baseLogicController = MefServiceLocator.Instance.GetInstance<IBaseLogicController>();
                baseLogicController.Run();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Checks whether the command can be run
        /// </summary>
        /// <param name="applicationData">the application data</param>
        /// <param name="selectedCategories">the selected categories</param>
        /// <returns>true when a document is active</returns>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return applicationData.ActiveUIDocument != null;
        }
    }
}
