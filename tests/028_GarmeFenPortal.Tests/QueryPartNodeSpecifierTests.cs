using System;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models.DimensionTree;
using Moq;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class QueryPartNodeSpecifierTests
    {
        // The query designer's "find in dimension tree" entry carries the node of the selected query part: a level is
        // found by its unique name and the number the cube gives it, an attribute as an attribute (not a plain hierarchy).
        [Fact]
        public void AQueryPartLeadsToItsDimensionTreeNode()
        {
            var level = Mock.Of<IPelvazoLevel>(l => l.LevelNumber == 2);
            var cube = Mock.Of<ICubeDefinition>(c => c.GetLevel("[Date].[Calendar].[Month]") == level);

            Assert.Equal(new LevelNodeSpecifier("[Date].[Calendar].[Month]", 2),
                QueryPartToNodeSpecifierConverter.GetDimensionTreeNodeSpecifier(new Level("[Date].[Calendar].[Month]"), cube));
            Assert.Equal(new DimensionAttributeNodeSpecifier("[Date].[Year]"),
                QueryPartToNodeSpecifierConverter.GetDimensionTreeNodeSpecifier(new DimensionAttribute("[Date].[Year]"), cube));
        }
    }
}
