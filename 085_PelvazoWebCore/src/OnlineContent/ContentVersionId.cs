/*
 * Identifies one content version by content key and System.Version. It can be built directly, from
 * separate content and version metadata objects, or from content with its latest version.
 */
using System;
using GalveDor.Core.ContentModels.V2;

namespace Pelvazo.Web.Core.OnlineContent {
    public class ContentVersionId {
        public string Id { get; }
        public Version Version { get; }

        public ContentVersionId(string id, Version version) {
            Id = id;
            Version = version;
        }

        public ContentVersionId(ContentMetadata contentMetadata, ContentVersionMetadata contentVersionMetadata) {
            // The Version constructor throws if the metadata string is not a valid version such as
            // "1.2".
            Version = new Version(contentVersionMetadata.Version);
            Id = contentMetadata.ContentKey;
        }

        public ContentVersionId(ContentWithLatestVersionMetadata content) : this(content.ContentMetadata, content.LatestVersionMetadata) { }
    }
}
