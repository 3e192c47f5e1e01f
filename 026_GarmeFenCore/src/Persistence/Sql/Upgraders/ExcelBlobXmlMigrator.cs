using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using Serilog;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Resources;
using Pelvazo.Primitives;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace GarmeFen.Core.Persistence.Sql.Upgraders
{
    /// <summary>
    /// 2025-1-3: Migrate embedded Excel blobs (&lt;Data&gt; base64 element in the Blob XML) to blob store and set BlobId on the resource.
    /// 
    /// For resource classes that inherit from Blob (e.g. ExcelImageLoader, ExcelProcedure), the XML has BlobId="..." on the root
    /// element and a child &lt;Data&gt; with base64 content. This migrator fixes:
    /// - Case 1 (handled): Has &lt;Data&gt; with base64 but BlobId not set -> move binary to blob store, set BlobId, remove &lt;Data&gt;.
    /// - Case 2 (clean up): Has BlobId set but still has &lt;Data&gt; element -> remove the &lt;Data&gt; element (and log warning).
    /// 
    /// Idempotent: second run finds no &lt;Data&gt; elements and exits.
    /// </summary>
    class ExcelBlobXmlMigrator
    {
        private readonly IBlobStore _blobStore;
        private readonly ILogger _logger;

        public ExcelBlobXmlMigrator(IBlobStore blobStore, ILogger logger)
        {
            _blobStore = blobStore;
            _logger = logger;
        }

        /// <summary>
        /// Attempts to migrate an Excel blob XML snapshot: extract Data content to blob store and remove Data element.
        /// </summary>
        /// <param name="xmlSnapshot">The XML snapshot (may contain base64 in a child &lt;Data&gt; element).</param>
        /// <param name="resource">The resource (for blob store File context).</param>
        /// <param name="newXmlSnapshot">The migrated XML with BlobId and no &lt;Data&gt; element.</param>
        /// <returns>True if migration was applied (snapshot had Data content); false if already migrated (e.g. no Data element).</returns>
        public bool TryMigrate(
            XElement xmlSnapshot,
            Pelvazo.Logging.ILoggable resource,
            [NotNullWhen(true)] out XElement newXmlSnapshot,
            [NotNullWhen(true)] out XElement newResourceProperties
        )
        {
            // Both outputs stay null on every false return.
            newXmlSnapshot = null;
            newResourceProperties = null;

            // No Data element means the snapshot is already migrated, so running the migrator
            // again does nothing.
            var dataElement = xmlSnapshot.Element("Data");
            if (dataElement == null)
                return false;

            // Captured before any branch; a whitespace-only Data element counts as empty.
            bool dataElementHasBase64 = dataElement.Value.IsNotEmptyOrWhiteSpace();

            //There are some some with an empty <Data> element that can't be migrated - no file data to migrate
            if (string.IsNullOrWhiteSpace(dataElement.Value) 
                && xmlSnapshot.Attribute("BlobId") == null)
            {
                // An empty Data element with no BlobId has no bytes to move, so it is left as it
                // is.
                _logger.Warning("{@Resource} has an empty <Data> element and no BlobId; nothing actionable", resource);
                return false;
            }

            // Deserialize resource from snapshot so we have the typed object and ResourceProperties.
            var blobResource = ResourceXml.Deserialize(xmlSnapshot) as GarmeFen.Core.Resources.Blobs.Blob;
            // Only types derived from Blob have BlobId and BinaryData to migrate.
            if (blobResource == null)
            {
                _logger.Warning("Failed to deserialize {@Resource} as a Blob; leaving XML unchanged", resource);
                return false;
            }

            // Case 1: base64 in <Data> element only  move to blob store, clear Data element, set BlobID (BlobProperties will handle RI)
            if (blobResource.BlobId == null && dataElementHasBase64)
            {
                // Text that is not valid base64 throws FormatException here, and the exception
                // leaves this method uncaught.
                var bytes = Convert.FromBase64String(dataElement.Value);

                blobResource.BinaryData = bytes;
                // The new id is set on the object before it is serialized, so the new XML carries
                // the BlobId.
                blobResource.BlobId = (Guid)(TypedGuid)_blobStore.AddBlob(bytes);

                //Leave no <Data> element; BlobProperties will link the blobId to the File resource
            }

            //Case 2: Has BlobId set but still has a <Data> element; clean up the <Data> element and log.
            else
                _logger.Warning("{@Resource} has BlobId set but still has a <Data> element; cleaning it up", resource);

            // The XML is rebuilt from the object rather than edited in place, which is what
            // removes the Data element.
            newXmlSnapshot = blobResource.Serialize();
            // Properties use the resource serializer namespaces so they match the stored resource
            // properties.
            newResourceProperties = blobResource.Properties.Serialize(ResourceXml.ResourceSerializerNamespaces);
            return true;
        }
    }
}
