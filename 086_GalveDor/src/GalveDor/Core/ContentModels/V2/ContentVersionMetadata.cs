/*
 * Full V2 metadata for one version, adding icon, licensing, help link, localized description,
 * release date, notes and data source details to the inherited id, version and status.
 * SupportedSourceVersions and Modules start as empty arrays, while ReportingCapabilities starts
 * null.
 */
using System;


namespace GalveDor.Core.ContentModels.V2
{
    public class ContentVersionMetadata : ContentVersionNumberMetadata
    {
        public byte[] Icon;

        public string IconMimeType;

        public bool RequiresLicense;

        public string HelpUrl;

        public LocalizableString FullDescription;

        public DateTimeOffset ReleaseDate;

        public string Notes;

        public string[] SupportedSourceVersions = new string[0];

        public DataSourceSummary PrimaryDataSource;

        public string[] Modules = new string[0];

        public string[] ReportingCapabilities;
    }
}
