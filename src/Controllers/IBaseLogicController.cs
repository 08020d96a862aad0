namespace Evleria.Quavolio.SearchPlugin.Controllers
{
    /// <summary>
    /// Opens the browser windows of the plugin
    /// </summary>
    internal interface IBaseLogicController
    {
        /// <summary>
        /// Opens the main browser window with the start page of the user's language
        /// </summary>
        void Run();

        /// <summary>
        /// Opens the given url in the popup window
        /// </summary>
        /// <param name="url">the url to open</param>
        void OpenPopup(string url);
    }
}
