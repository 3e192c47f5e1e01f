/*
 * Reads KeyPropertyValues from GeoJSON text with two features, the second lacking the code
 * property. Without a KeyProperty the list is empty. With "code" only N comes back, because the
 * feature without it is passed over rather than failing. With "name" both names come back in
 * feature order.
 */
using GarmeFen.Resources.Shapes;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // The key property values of a map shape file, read by the shapes list and the map chart.
    public class ShapeFileTests
    {
        private const string TwoRegions =
            "{\"type\":\"FeatureCollection\",\"features\":[" +
            "{\"type\":\"Feature\",\"properties\":{\"name\":\"North\",\"code\":\"N\"}}," +
            "{\"type\":\"Feature\",\"properties\":{\"name\":\"South\"}}]}";

        public ShapeFileTests() => ResourceTypeInfoManagerTests.Install();

        [Fact]
        public void Key_values_are_read_without_a_key_property_and_past_a_feature_lacking_it()
        {
            var noKey = new ShapeFile { ShapeJson = TwoRegions };
            var byCode = new ShapeFile { ShapeJson = TwoRegions, KeyProperty = "code" };
            var byName = new ShapeFile { ShapeJson = TwoRegions, KeyProperty = "name" };

            Assert.Empty(noKey.KeyPropertyValues);
            Assert.Equal(new[] { "N" }, byCode.KeyPropertyValues);
            Assert.Equal(new[] { "North", "South" }, byName.KeyPropertyValues);
        }
    }
}
