using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evleria.Quavolio.SearchPlugin.Commands;
using Evleria.Quavolio.SearchPlugin.DTO;
using Xunit;

namespace Evleria.Quavolio.SearchPlugin.Tests
{
    public class CommandAndElementTests
    {
        [Fact]
        public void SearchCommandIsAvailableOnlyWithAnActiveDocument()
        {
            UIApplication revit = new UIApplication();
            QuavolioSearchCommand command = new QuavolioSearchCommand();

            // A fresh UIApplication has no ActiveUIDocument, so the command is refused; setting
            // one, even over an empty Document, makes it available.
            Assert.False(command.IsCommandAvailable(revit, new CategorySet()));
            revit.ActiveUIDocument = new UIDocument(new Document());
            Assert.True(command.IsCommandAvailable(revit, new CategorySet()));
        }

        [Fact]
        public void ElementSentToThePageHoldsCategoryIdTypeAndMaterials()
        {
            Element wall = new Element(new ElementId(7), "Wall 1", new Category(new ElementId(-2000011)));
            Element loose = new Element(new ElementId(8), "Generic", null);

            Assert.Equal("{\"Category\":\"-2000011\",\"Type\":\"Wall 1\",\"Materials\":[\"Brick\"]}", wall.CreateDtoForSelection(new[] { "Brick" }).ToJson());
            // With no category the Category field is an empty string, and without a materials list
            // Materials is null rather than an empty array.
            Assert.Equal("{\"Category\":\"\",\"Type\":\"Generic\",\"Materials\":null}", loose.CreateDtoForSelection().ToJson());
        }
    }
}
