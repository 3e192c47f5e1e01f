/*
 * Field-only description of one content item in the V1 model: identity, type, publisher,
 * categories, icon bytes with their MIME type, a licensing flag, a help link, an approval status,
 * a content key, and the latest version given both as a double and as a Guid id.
 */
using System;
using System.Collections.Generic;

namespace GalveDor.Core.ContentModels.V1
{
    public class ContentMetadata 
    {
        public Guid Id;

        public string Type;

        public string Name;

        public string Publisher;

        public IEnumerable<string> Categories;

        public byte[] Icon;

        public string IconMimeType;

        public double LatestVersion;

        public Guid LatestVersionId;

        public bool RequiresLicense;

        public string HelpUrl;

        public ContentVersionApprovalStatus ApprovalStatus;

        public string ContentKey;
    }
}
