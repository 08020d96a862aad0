/*
 * Checks that the MEF service locator resolves the UserSettings type to the one Host.Settings
 * instance through each of its three lookup methods.
 */
using Evleria.Quavolio.SearchPlugin.Services.Mef;
using Xunit;

namespace Evleria.Quavolio.SearchPlugin.Tests
{
    public class MefServiceLocatorTests
    {
        [Fact]
        public void LookupsByTypeFindTheExportsOfThatType()
        {
            Assert.Same(Host.Settings, MefServiceLocator.Instance.GetInstance(typeof(Models.UserSettings)));
            Assert.Same(Host.Settings, MefServiceLocator.Instance.GetService(typeof(Models.UserSettings)));
            // Equal compares element by element, so exactly one export of that type may exist.
            Assert.Equal(new object[] { Host.Settings }, MefServiceLocator.Instance.GetAllInstances(typeof(Models.UserSettings)));
        }
    }
}
