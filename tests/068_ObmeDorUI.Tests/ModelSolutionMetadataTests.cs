using System;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelSolutionMetadataTests
    {
        // A model deployed from a solution stores the solution in its properties XML: the key under
        // SolutionMetadata/Id (the element the V2021P3 upgrader renames) and the version as text, and
        // reads both back.
        [Fact]
        public void A_models_solution_metadata_is_stored_and_read_back_with_its_key_and_version()
        {
            var properties = new ModelResourceProperties
            {
                ModelId = Guid.NewGuid(),
                SolutionMetadata = MaybeEx.Maybe(new SolutionMetadata("Pelvazo Technology Pty Ltd.AccountantSolutionV3", new Version(3, 2, 1), true, "Accountant"))
            };

            var xml = properties.Serialize();
            Assert.Equal("Pelvazo Technology Pty Ltd.AccountantSolutionV3", xml.Element("SolutionMetadata")?.Element("Id")?.Value);
            Assert.Equal("3.2.1", xml.Element("SolutionMetadata")?.Element("Version")?.Value);

            var read = xml.Deserialize<ModelResourceProperties>().SolutionMetadata.OrNull();
            Assert.NotNull(read);
            Assert.Equal(new Version(3, 2, 1), read.Version);
            Assert.True(read.SolutionReleased);
            Assert.Equal("Accountant", read.Name);
        }
    }
}
