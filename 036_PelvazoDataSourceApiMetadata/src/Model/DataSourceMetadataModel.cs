/*
 * Immutable description of one data source: defaults for preview, process and load, grouping, help
 * and icon references, setting definitions, capabilities, table labels, licensing and platform
 * flags. The constructor copies each argument into a get-only property, so the object does not
 * change after construction. It does no validation, so null arguments are stored as given.
 * Consumers read the properties through IDataSourceMetadataModel.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class DataSourceMetadataModel : IDataSourceMetadataModel
    {
        /// <summary>
        /// Takes every value by position, and several neighbouring parameters share a type (many
        /// strings, many bools), so swapped arguments still compile and must be checked by order at
        /// the call site.
        /// </summary>
        public DataSourceMetadataModel(string defaultName, SourcePreviewSettings defaultPreviewSettings, SourceProcessSettings defaultProcessSettings,
            SourceLoadDefaultSettings defaultLoadSettings, string group, string licenseGroup, string[] categories, bool isGeneric, string descriptionKey, string helpUrl, string helpContextId, string name, string icon,
           IDataSourceSettingsMetadataDefinitions settingsDefinitions, IReadOnlyList<SupportedProcessorArchitecture> supportedProcessorArchitectures,
            IDataSourceCapabilities capabilities, IDataSourceTableMetadata tableMetadata,
            bool supportsCxMigration, IDataSourceLicense license, bool isCloud, IReadOnlyList<DiagnosticMetadata> diagnostics, bool hasCustomGeneratedView, bool unlicensed, string supportedVersions, bool isBeta, Maybe<IDisabledOnCondition> disableIsCloud, bool conflictsWithSolutionSchemas, bool isLegacy, LicenseLevel licenseLevel)
        {
            DefaultName = defaultName;
            DefaultPreviewSettings = defaultPreviewSettings;
            DefaultProcessSettings = defaultProcessSettings;
            DefaultLoadSettings = defaultLoadSettings;
            Group = group;
            LicenseGroup = licenseGroup;
            // The array is stored by reference, so changes the caller makes to it after
            // construction show through Categories.
            Categories = categories;
            IsGeneric = isGeneric;
            DescriptionKey = descriptionKey;
            HelpUrl = helpUrl;
            HelpContextId = helpContextId;
            Name = name;
            Icon = icon;
            // Parameter and property names differ here: settingsDefinitions feeds
            // SettingMetadataDefinitions, and tableMetadata below feeds CustomTableMetadata.
            SettingMetadataDefinitions = settingsDefinitions;
            SupportedProcessorArchitectures = supportedProcessorArchitectures;
            Capabilities = capabilities;
            CustomTableMetadata = tableMetadata;
            SupportsCxMigration = supportsCxMigration;
            IsCloud = isCloud;
            ConflictsWithSolutionSchemas = conflictsWithSolutionSchemas;
            IsLegacy = isLegacy;
            // Assignment order differs from parameter order, which has no effect because each line
            // sets an independent property.
            DisableIsCloud = disableIsCloud;
            License = license;
            Diagnostics = diagnostics;
            HasCustomGeneratedView = hasCustomGeneratedView;
            Unlicensed = unlicensed;
            SupportedVersions = supportedVersions;
            IsBeta = isBeta;
            LicenseLevel = licenseLevel;
        }

        public string DefaultName { get; }
        public SourcePreviewSettings DefaultPreviewSettings { get; }
        public SourceProcessSettings DefaultProcessSettings { get; }
        public SourceLoadDefaultSettings DefaultLoadSettings { get; }
        public string Group { get; }
        public string LicenseGroup { get; }
        public string[] Categories { get; }
        public bool IsGeneric { get; }
        public string DescriptionKey { get; }
        public string HelpUrl { get; }
        public string HelpContextId { get; }
        public string Name { get; }
        public string Icon { get; }
        public IDataSourceSettingsMetadataDefinitions SettingMetadataDefinitions { get; }
        public IReadOnlyList<SupportedProcessorArchitecture> SupportedProcessorArchitectures { get; }
        public IDataSourceCapabilities Capabilities { get; }
        public IDataSourceTableMetadata CustomTableMetadata { get; }
        public bool SupportsCxMigration { get; }
        public bool IsCloud { get; }
        public bool ConflictsWithSolutionSchemas { get; }
        public bool IsLegacy { get; }
        /// <summary>
        /// Held as a Maybe, so having no disable condition is a distinct value rather than null.
        /// </summary>
        public Maybe<IDisabledOnCondition> DisableIsCloud { get; }
        public IDataSourceLicense License { get; }
        public IReadOnlyList<DiagnosticMetadata> Diagnostics { get; }
        public bool HasCustomGeneratedView { get; }
        /// <summary>
        /// Stored independently of License; the class does not derive one from the other.
        /// </summary>
        public bool Unlicensed { get; }
        public string SupportedVersions { get; }
        public bool IsBeta { get; }
        public LicenseLevel LicenseLevel { get; }
    }
}
