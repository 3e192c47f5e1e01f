using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class RecursiveJsonObjectUpgraderTests
    {
        /// <summary>
        /// Every object of the tree whose "$type" the transform accepts is upgraded, at any depth (inside properties and
        /// arrays); objects of other types are left alone.
        /// </summary>
        [Fact]
        public void UpgradesMatchingObjectsAtAnyDepth()
        {
            var json = new JsonObjectSerializer().Deserialize(
                "{\"$type\":\"Ref\",\"Inner\":{\"$type\":\"Other\",\"Items\":[{\"$type\":\"Ref\"},{\"$type\":\"Other\"}]}}");

            new RecursiveJsonObjectUpgrader(new MarkRefs()).Upgrade(json, null);

            var inner = (JsonObject)json["Inner"];
            var items = (JsonArray)inner["Items"];
            Assert.Equal(true, json["Marked"]);
            Assert.Null(inner["Marked"]);
            Assert.Equal(true, ((JsonObject)items[0])["Marked"]);
            Assert.Null(((JsonObject)items[1])["Marked"]);
        }

        private class MarkRefs : IJObjectUpgradeTransform
        {
            public void Upgrade(JsonObject json, IUpgradeMessageLogger logger) => json["Marked"] = true;
            public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "Ref";
            public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotSupportedException();
        }
    }
}
