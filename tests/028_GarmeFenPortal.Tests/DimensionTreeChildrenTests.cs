/*
 * Checks that DimensionTreeChildrenFactory lists a cube's children with the measures dimension
 * first and the other dimensions ordered by caption, whatever order the data manager returns them
 * in.
 */
using System.Linq;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Models.DimensionTree;
using Moq;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class DimensionTreeChildrenTests
    {
        [Fact]
        public void ACubesChildrenAreTheMeasuresThenTheOtherDimensionsByCaption()
        {
            static IPelvazoDimension Dimension(string uniqueName, string caption) =>
                Mock.Of<IPelvazoDimension>(d => d.UniqueName == uniqueName && d.Caption == caption);
            var dimensions = new[] { Dimension("[Product]", "Product"), Dimension("[Measures]", "Measures"), Dimension("[Account]", "Account") };
            var dataManager = Mock.Of<IPelvazoResourcesDimensionTreeDataManager>(m => m.GetDimensions() == dimensions);
            var nodeFactory = new Mock<IDimensionTreeNodeFactory>();
            nodeFactory.Setup(f => f.CreateNode(It.IsAny<IDimensionTreeNodeSpecifier>()))
                .Returns((IDimensionTreeNodeSpecifier id) => new DimensionTreeNode { Id = id, Caption = ((DimensionNodeSpecifier)id).UniqueName });
            // Every setting reads "100", so the child limit is read as 100, which is above the
            // three dimensions here.
            var childLimit = new TreeViewChildLimit(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "100"));

            var children = new DimensionTreeChildrenFactory(new DimensionTreeNodeSpecifierFactory(Serilog.Core.Logger.None), nodeFactory.Object, childLimit, dataManager)
                .Children(new CubeNodeSpecifier(), searchText: null);

            // Given Product, Measures and Account, the expected order is Measures first, then
            // Account before Product by caption.
            Assert.Equal(new[] { "[Measures]", "[Account]", "[Product]" }, children.Select(c => c.Caption));
        }
    }
}
