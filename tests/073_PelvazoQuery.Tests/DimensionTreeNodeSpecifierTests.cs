using Newtonsoft.Json;
using Pelvazo.Query.UI.DimensionTree;
using Xunit;

namespace Pelvazo.Query.Tests
{
    public class DimensionTreeNodeSpecifierTests
    {
        // Node ids travel to the browser and back as JSON with type names; the tree then finds
        // the node by Equals, so the id read back must equal the one sent.
        [Fact]
        public void DisplayFolderIdReadBackFromJsonEqualsTheOriginal()
        {
            IDimensionTreeNodeSpecifier id = new DisplayFolderNodeSpecifier(
                new DimensionNodeSpecifier("[Measures]"), DisplayFolderType.Measures, @"Sales\Net");
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

            var json = JsonConvert.SerializeObject(id, typeof(IDimensionTreeNodeSpecifier), settings);
            var back = JsonConvert.DeserializeObject<IDimensionTreeNodeSpecifier>(json, settings);

            Assert.Equal(id, back);
            Assert.NotEqual(id, new DisplayFolderNodeSpecifier(
                new DimensionNodeSpecifier("[Product]"), DisplayFolderType.Measures, @"Sales\Net"));
        }
    }
}
