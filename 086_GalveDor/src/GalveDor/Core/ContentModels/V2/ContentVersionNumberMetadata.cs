/*
 * Minimal version record holding a Guid id, a version string and an approval status; the full
 * version metadata builds on it.
 */
using System;

namespace GalveDor.Core.ContentModels.V2
{
    public class ContentVersionNumberMetadata
    {
        public Guid Id;

        public string Version;

        public ContentVersionApprovalStatus ApprovalStatus;
    }
}
