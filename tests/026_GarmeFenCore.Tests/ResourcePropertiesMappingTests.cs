using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Serialization;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class ResourcePropertiesMappingTests
    {
        /// <summary>
        /// A resource's properties written into the Resource row's ResourceProperties column (serialized with the
        /// resource namespaces, as the SQL upgraders write it) and read back come out the same, and the name and
        /// unique-id search filters match the read-back properties.
        /// </summary>
        [Fact]
        public void PropertiesSurviveTheResourceRowAndMatchTheirFilters()
        {
            var properties = new ResourceProperties
            {
                Id = Guid.NewGuid(),
                UniqueId = "sales-folder",
                ResourceType = "Folder",
                Name = new LocalizableString("Sales"),
                SolutionName = "Finance",
                Licensed = false,
                Policy = new PersistedObjectReference<Policy>(Guid.NewGuid()),
                TagList = new[] { "q1", "q1", "north" },
            };

            var row = new Persistence.Sql.Resource
            {
                ResourceId = properties.Id,
                ResourceProperties = properties.Serialize(ResourceXml.ResourceSerializerNamespaces),
            };
            var read = row.ResourceProperties.Deserialize<ResourceProperties>();

            Assert.Equal(properties.Id, read.Id);
            Assert.Equal("sales-folder", read.UniqueId);
            Assert.Equal("Folder", read.ResourceType);
            Assert.Equal("Sales", read.Name.DefaultCultureValue);
            Assert.Equal("Finance", read.SolutionName);
            Assert.False(read.Licensed);
            Assert.Equal(properties.Policy.Id, read.Policy.Id);
            Assert.Equal("q1,north", read.Tags);
            Assert.True(new ResourceNameFilter("SALES").ResourceMatchesFilter(read, null));
            Assert.False(new UniqueIdFilter("other").ResourceMatchesFilter(read, null));
        }
    }
}
