/*
 * Field-only V1 description of a single content version: approval status, type, name, key, a
 * string version, icon bytes with their MIME type, a licensing flag, a help link, a publisher and
 * categories.
 */
using System;
using System.Collections.Generic;

namespace GalveDor.Core.ContentModels.V1
{
    public class ContentVersionMetadata
    {
        public ContentVersionApprovalStatus ApprovalStatus;

        public string Type;

        public string Name;

        public string ContentKey;

        public string Version;

        public byte[] Icon;

        public string IconMimeType;

        public bool RequiresLicense;

        public string HelpUrl;

        public string Publisher;

        public IEnumerable<string> Categories;
    }
}
