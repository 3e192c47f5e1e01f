using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using System.Xml.Linq;
using GarmeFen.Core.Resources.Blobs;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class BlobTests
    {
        /// <summary>
        /// A blob's stored Data gives back its bytes, and its Hash is the one the hash upgrader
        /// writes for the same Data, so upgraded and newly saved blobs compare alike.
        /// </summary>
        [Fact]
        public void DataRoundTripsAndHashMatchesUpgrader()
        {
            ResourceTypeInfoManager.Instance = new BlobOnlyTypes();
            var bytes = new byte[] { 1, 2, 3, 250 };
            var blob = new Blob { Data = Convert.ToBase64String(bytes) };

            var upgraded = new BlobHashInitializationUpgrader()
                .Upgrade(new XElement("Blob", new XElement("Data", blob.Data)), null, null).UpgradedXml;

            Assert.Equal(bytes, blob.BinaryData);
            Assert.Equal((string)upgraded.Element("Hash"), blob.Hash);
        }

        /// <summary>
        /// A blob referenced as persisted before it is stored (as an uploaded import is opened) gives its id,
        /// name and the blob itself.
        /// </summary>
        [Fact]
        public void PersistedReferenceToANewBlobGivesTheBlob()
        {
            ResourceTypeInfoManager.Instance = new BlobOnlyTypes();
            var blob = new Blob { Name = new Localization.LocalizableString("Report") };

            var reference = new ResourceReference<Blob>(blob, ResourceReferenceType.Persisted);

            Assert.Equal(blob.Id, reference.Id);
            Assert.Equal("Report", reference.Name.DefaultCultureValue);
            Assert.Same(blob, reference.ResourceForRead);
        }

        internal class BlobOnlyTypes : IResourceTypeInfoManager
        {
            public IEnumerable<Type> ResourceTypes => new[] { typeof(Blob) };
            public ResourceTypeInfo GetTypeInfo(Type type) => new BlobTypeInfo();
            public Type GetType(string resourceTypeName) => typeof(Blob);
            public ResourceTypeInfo GetTypeInfo(string resourceTypeName) => new BlobTypeInfo();
            public bool CanBeChildOf(Resource c, Resource p) => throw new NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, ResourceProperties p) => throw new NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, IEnumerable<ResourceProperties> p) => throw new NotSupportedException();
            public bool CanBeDescendantOf(string c, string p) => throw new NotSupportedException();
        }
    }
}
