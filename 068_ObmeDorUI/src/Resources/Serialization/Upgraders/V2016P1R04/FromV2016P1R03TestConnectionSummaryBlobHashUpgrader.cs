/*
 * Fixes the stored file hashes in a data source resource's last test-connection and refresh-schema
 * summaries. It works on the resource XML while moving from V2016P1R03 to V2016P1R04. The public
 * Upgrade loads the single CSV or Excel child blob and computes an old-style hash and a new-style
 * hash of its data. It then rewrites the JsonString element, and in each summary it replaces the
 * hash only where the stored value equals the old-style hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R04
{
    /// <summary>
    /// Fixes the key used to look up the test connection blob summary during test connection steps.
    /// </summary>
    public class FromV2016P1R03TestConnectionSummaryBlobHashUpgrader : ResourceUpgrade
    {
        private static readonly string[] BlobTypes = {
            "CsvBlob",
            "ExcelBlob",
        };

        /// <summary>
        /// Requires CsvBlob and ExcelBlob resources to be at BlobResourceVersion V2016P1R02 before
        /// this upgrade runs.
        /// </summary>
        public override IEnumerable<VersionSpecificResource> Prerequisites => BlobTypes.Select(b => new VersionSpecificResource(b, BlobResourceVersion.V2016P1R02));

        public override Version FromVersion => DataSourceResourceVersion.V2016P1R03;
        public override Version ToVersion => DataSourceResourceVersion.V2016P1R04;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // Other resource types, a resource without JsonString, or one with no blob data are
            // all returned unchanged.
            if (resourceXml.ResourceTypeName() != "DataSourceResource")
                return new ResourceUpgradeResult(resourceXml);

            var jsonString = resourceXml.Element("JsonString");
            if (jsonString == null) 
                return new ResourceUpgradeResult(resourceXml);
            var pickupBlobFileContents = BlobData(resourceXml, resourceXmlProvider);
            if (pickupBlobFileContents == null)
                return new ResourceUpgradeResult(resourceXml);

            // The old hash is taken over the base64 text itself, while the new hash is taken over
            // the bytes it decodes to. For example, 8 characters of Data give 6 hashed bytes. Data
            // that is not valid base64 makes Convert.FromBase64String throw.
            var oldHash = GetOldHash(pickupBlobFileContents);
            var newHash = GetNewHash(pickupBlobFileContents);

            var json = jsonString.Value;
            var newJson = Upgrade(json, oldHash, newHash);
            jsonString.SetValue(newJson);
            
            return new ResourceUpgradeResult(resourceXml);
        }

        private static string GetNewHash(string blobData)
        {
            return Convert.FromBase64String(blobData).SHA512Hash();
        }
        private static string GetOldHash(string blobData)
        {
            return blobData.SHA512Hash();
        }

        private static string BlobData(XElement resourceXml, IResourceXmlProvider resourceXmlProvider)
        {
            var childXmls = resourceXmlProvider.GetChildResourceXml(Guid.Parse(resourceXml.ResourceId()), true).ToList();
            // SingleOrDefault returns null when no child is a CSV or Excel blob, and it throws if
            // more than one child is.
            var pickupBlobResource = childXmls.SingleOrDefault(xml => BlobTypes.Contains(xml.GetResourceProperties().ResourceType));
            return pickupBlobResource?.Element("Data")?.Value;
        }

        private string Upgrade(string json, string oldHash, string newHash)
        {
            var jObject = json.ParseJsonObject();
            if (jObject == null)
                return json;

            // The two summaries are checked independently. A summary that is missing, or that
            // holds a hash of some other content, keeps its value.
            if (oldHash == GetTestConnectionStoredFileHash(jObject))
            {
                SetTestConnectionStoredFileHash(jObject, newHash);
            }
            if (oldHash == GetRefreshSourceStoredFileHash(jObject))
            {
                SetRefreshSourceStoredFileHash(jObject, newHash);
            }
            return jObject.ToString();
        }

        public string? GetTestConnectionStoredFileHash(JsonObject json)
        {
            return json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary")?.SafeValueAs<string>("StoredFileHash");
        }

        public string? GetRefreshSourceStoredFileHash(JsonObject json)
        {
            return json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary")?.SafeValueAs<string>("StoredFileHash");
        }
        public void SetTestConnectionStoredFileHash(JsonObject json, string newHash)
        {
            json.ValueAs<JsonObject>("LastTestConnectionSettingSummary")["StoredFileHash"] = newHash;
        }
        public void SetRefreshSourceStoredFileHash(JsonObject json, string newHash)
        {
            json.ValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary")["StoredFileHash"] = newHash;
        }
    }
}
