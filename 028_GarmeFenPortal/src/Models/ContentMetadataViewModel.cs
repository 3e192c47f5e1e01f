/*
 * Merges catalog metadata for a content item and its latest version with metadata for an installed
 * copy into one read-only view for the portal. Most display properties take the catalog value and
 * fall back through ?? to the installed copy's value when that lookup yields null. Install state,
 * update availability and testing status are derived from both sources on each read.
 */
using System;
using System.Collections.Generic;
using GalveDor.Core.ContentModels.V2;
using GarmeFen.Core.Contents;
using Pelvazo.Utilities;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Models
{
    public class ContentMetadataViewModel
    {
        public ContentMetadataViewModel(ContentWithLatestVersionMetadata contentWithLatestVersionMetadata, InstalledContentMetadata installedContentMetadata)
        {
            _contentWithLatestVersionMetadata = contentWithLatestVersionMetadata;
            // Only references are stored, so every property reflects the current state of both
            // objects; a null installed argument marks the item as not installed.
            _ContentMetadata = installedContentMetadata;
        }
        ContentWithLatestVersionMetadata _contentWithLatestVersionMetadata;
        InstalledContentMetadata _ContentMetadata;
        public Guid? Id => _contentWithLatestVersionMetadata.SafeNullable(m => m.ContentMetadata.Id);

        public string Name => _contentWithLatestVersionMetadata.Safe(m => m.ContentMetadata.Name) ?? _ContentMetadata.Safe(m => m.ContentMetadata.Name);
        public string Publisher => _contentWithLatestVersionMetadata.Safe(m => m.ContentMetadata.Publisher) ?? _ContentMetadata.Safe(m => m.ContentMetadata.Publisher);
        public string HelpUrl => _contentWithLatestVersionMetadata.Safe(m => m.LatestVersionMetadata.HelpUrl) ?? _ContentMetadata.Safe(m => m.VersionMetadata.HelpUrl);
        public byte[] Icon => _contentWithLatestVersionMetadata.Safe(m => m.LatestVersionMetadata.Icon) ?? _ContentMetadata.Safe(m => m.VersionMetadata.Icon);
        public string IconMimeType => _contentWithLatestVersionMetadata.Safe(m => m.LatestVersionMetadata.IconMimeType) ?? _ContentMetadata.Safe(m => m.VersionMetadata.IconMimeType);
        /// <summary>
        /// An empty string stands in for the version when nothing is installed, so
        /// IsUpdateAvailable must check IsInstalled before parsing it.
        /// </summary>
        public string InstalledVersion => !IsInstalled ? string.Empty : _ContentMetadata.VersionMetadata.Version;
        public InstalledContentId InstalledContentId => !IsInstalled ? null : _ContentMetadata.InstalledContentId;
        public IEnumerable<string> Categories => _contentWithLatestVersionMetadata.Safe(m => m.ContentMetadata.Categories) ?? _ContentMetadata.Safe(m => m.ContentMetadata.Categories);
        /// <summary>
        /// Latest-version fields have no installed fallback and are null when only installed
        /// metadata is present.
        /// </summary>
        public Guid? LatestVersionId => _contentWithLatestVersionMetadata.Safe(m => m.LatestVersionMetadata.Id);
        public string LatestVersion => _contentWithLatestVersionMetadata.Safe(m => m.LatestVersionMetadata.Version);
        public bool IsInstalled => _ContentMetadata != null;
        /// <summary>
        /// Normally a strictly newer latest version is needed: 1.2.0 installed against 1.3.0 gives
        /// true. In testing, 1.3.0 against 1.3.0 also gives true. Version strings that do not parse
        /// make the Version constructor throw.
        /// </summary>
        public bool IsUpdateAvailable => IsInstalled && LatestVersion != null && (!IsInTesting ? new Version(InstalledVersion) < new Version(LatestVersion) : new Version(InstalledVersion) <= new Version(LatestVersion));

        /// <summary>
        /// Unlike the other properties, the installed copy's approval status takes precedence over
        /// the catalog's.
        /// </summary>
        public bool IsInTesting => (_ContentMetadata.SafeNullable(metadata => metadata.VersionMetadata.ApprovalStatus) ?? _contentWithLatestVersionMetadata.Safe(m => m.LatestVersionMetadata.ApprovalStatus)) == ContentVersionApprovalStatus.Testing;

        public bool IsLicensed => _contentWithLatestVersionMetadata.SafeNullable(m => StaticSolutionsLicensingProvider.Current.CanView(m.ContentMetadata.ContentKey, m.LatestVersionMetadata.RequiresLicense)) ?? _ContentMetadata.Safe(m => StaticSolutionsLicensingProvider.Current.CanView(m.ContentMetadata.ContentKey, m.VersionMetadata.RequiresLicense));
    }


}
