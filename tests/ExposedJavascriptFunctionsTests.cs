/*
 * Calls the page's functions object, taken from the shared Host container, with recording resolve
 * and reject callbacks, and checks what each call passes back. All tests share Host.Settings,
 * whose language code is de; the test that clears it restores it in a finally block, and another
 * asserts that it is still de.
 */
using Evleria.Quavolio.SearchPlugin.ExposedFunctions;
using Xunit;

namespace Evleria.Quavolio.SearchPlugin.Tests
{
    /// <summary>
    /// The page's `revit` object.
    /// </summary>
    public class ExposedJavascriptFunctionsTests
    {
        private readonly IExposedJavascriptFunctions revit = Host.Container.GetExportedValue<IExposedJavascriptFunctions>();
        private readonly Callback resolve = new Callback();
        private readonly Callback reject = new Callback();

        [Fact]
        public void GetLanguageResolvesWithTheLanguageAsJsonOrNull()
        {
            this.revit.GetLanguage(this.resolve, this.reject);
            Host.Settings.LanguageCode = null;
            try
            {
                this.revit.GetLanguage(this.resolve, this.reject);
            }
            finally
            {
                Host.Settings.LanguageCode = "de";
            }

            // The first call resolves with the code quoted as JSON; with the code null, the second
            // resolves with null itself, which the params array records as a null entry.
            Assert.Equal(new[] { new object[] { "\"de\"" }, null }, this.resolve.Calls);
            Assert.Empty(this.reject.Calls);
        }

        [Fact]
        public void OpenUrlResolvesWithoutOpeningAnAddressThatIsNotWeb()
        {
            this.revit.OpenUrl("file:///etc/hosts", this.resolve, this.reject);

            Assert.Equal(new[] { new object[0] }, this.resolve.Calls);
            Assert.Empty(this.reject.Calls);
        }

        [Fact]
        public void EveryCallReturnsAtOnceWhenResolveIsDisposed()
        {
            // Once resolve is disposed, no call may reach either callback, and SetLanguage must
            // leave the stored code unchanged.
            this.resolve.IsDisposed = true;

            this.revit.GetSelectedElement(this.resolve, this.reject);
            this.revit.GetLanguage(this.resolve, this.reject);
            this.revit.SetLanguage("en-US", this.resolve, this.reject);
            this.revit.OpenUrl("https://localhost/", this.resolve, this.reject);

            Assert.Empty(this.resolve.Calls);
            Assert.Empty(this.reject.Calls);
            Assert.Equal("de", Host.Settings.LanguageCode);
        }
    }
}
