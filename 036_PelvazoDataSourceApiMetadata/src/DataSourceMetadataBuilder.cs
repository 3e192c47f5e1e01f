/*
 * Maps a deserialized MDataSourceMetadataModel onto the runtime IDataSourceMetadataModel.
 * BuildMetadata flattens every setting once and hands that array to the disabled-on parser, so
 * conditions on cloud use, querying and interactive OAuth can refer to any grouped or advanced
 * setting. The settings metadata itself comes from the injected DataSourceSettingsMetadataBuilder.
 * The static helpers supply defaults for absent sections: false capability flags, empty lists, X64
 * as the processor architecture, Standard as the license level and a free license when no key is
 * given. Enum values that no switch maps throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.DataSource.Api.Metadata.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace Pelvazo.DataSource.Api.Metadata
{
    public class DataSourceMetadataBuilder
    {
        /// <summary>
        /// Injected collaborators; the builder keeps no other state, so one instance can build any
        /// number of models.
        /// </summary>
        private readonly DataSourceSettingsMetadataBuilder _dataSourceSettingsMetadataBuilder;
        private readonly IDisabledOnConditionParser _disabledOnConditionParser;

        public DataSourceMetadataBuilder(
            DataSourceSettingsMetadataBuilder dataSourceSettingsMetadataBuilder,
            IDisabledOnConditionParser disabledOnConditionParser)
        {
            _dataSourceSettingsMetadataBuilder = dataSourceSettingsMetadataBuilder;
            _disabledOnConditionParser = disabledOnConditionParser;
        }

        public IDataSourceMetadataModel BuildMetadata(MDataSourceMetadataModel metadata)
        {
            // Grouped settings come first and advanced settings last; a null AdvancedSettings adds
            // nothing. For example, groups of 2 and 3 settings plus 1 advanced setting give an
            // array of 6, with the advanced one at the end. ToArray materializes the list once,
            // because the lazy selectors below may enumerate it later and more than once.
            var allSettings = metadata.Settings.SettingGroups.SelectMany(g => g.Settings).Concat(metadata.Settings.AdvancedSettings ?? Enumerable.Empty<MDataSourceSetting>()).ToArray();

            // The arguments are positional, so their order must match the DataSourceMetadataModel
            // constructor exactly. The DisableIsCloud selection is lazy, so the parser runs when
            // that sequence is enumerated, not during this call.
            return new DataSourceMetadataModel(
                metadata.DefaultName,
                CreatePreviewSettings(metadata),
                CreateProcessSettings(metadata),
                CreateDefaultLoadSettings(metadata),
                metadata.Group,
                metadata.LicenseGroup,
                metadata.Categories,
                metadata.IsGeneric,
                metadata.DescriptionKey,
                metadata.HelpUrl,
                metadata.HelpContextId,
                metadata.Name,
                metadata.Icon,
                _dataSourceSettingsMetadataBuilder.BuildSettingsMetadata(metadata),
                GetSupportedProcessorArchitectures(metadata.ProcessorArchitectures),
                GetDataSourceCapabilities(metadata.Capabilities, allSettings),
                GetTableMetadata(metadata.Table),
                metadata.SupportsCxMigration,
                GetLicense(metadata.License),
                metadata.IsCloud,
                GetDiagnostics(metadata.Diagnostics),
                metadata.HasCustomGeneratedView,
                metadata.Unlicensed,
                metadata.SupportedVersions,
                metadata.IsBeta,
                metadata.DisableIsCloud
                    .Select(c => _disabledOnConditionParser.GetDisabledOnSettingConditionFromMetadata(c, allSettings)),
                metadata.ConflictsWithSolutionSchemas,
                metadata.IsLegacy,
                GetLicenseLevel(metadata.LicenseLevel)
            );
        }

        private static IReadOnlyList<DiagnosticMetadata> GetDiagnostics(MDiagnostic[] metadataDiagnostics)
        {
            // A null diagnostics array produces an empty list rather than null.
            return (metadataDiagnostics ?? Enumerable.Empty<MDiagnostic>())
                .Select(d => new DiagnosticMetadata(d.Key, d.LabelKey, d.Tooltip)).ToList();
        }

        private static IDataSourceLicense GetLicense(string licenseKey)
        {
            // Three outcomes: a null key gives a free license, an empty key throws
            // LicenseKeyEmptyException, and any other key gives a restricted license that carries
            // the key. Leaving the key out is therefore valid, but an empty key is not.
            return licenseKey is null ? (IDataSourceLicense)new FreeDataSourceLicense() : (licenseKey.IsNullOrEmpty() ? throw new LicenseKeyEmptyException() : (IDataSourceLicense)new RestrictedDataSourceLicense(licenseKey));
        }

        private static IDataSourceTableMetadata GetTableMetadata(MTableMetadata table)
        {
            return table.Safe(t => new DataSourceTableMetadata(
                t.SingularLabelKey,
                t.PluralLabelKey,
                t.Tooltip));
        }

        private IDataSourceCapabilities GetDataSourceCapabilities(MDataSourceCapabilities capabilities, MDataSourceSetting[] allSettings)
        {
            // With no capabilities object, every flag is false, both table lists are empty and the
            // options are None or null. The column comparison flag is inverted: a missing object
            // or a false CannotCompareColumnsWithColumns yields true, and only an explicit true
            // yields false.
            return new DataSourceCapabilities(
                capabilities?.ProvidesAllRelationships ?? false,
                GetIsQueryableOptions(capabilities, allSettings),
                capabilities?.IsFilterable ?? false,
                GetTableIdList(capabilities?.UnfilterableTables).ToList(),
                GetTableDescriptionCapabilities(capabilities),
                capabilities?.HasDefaultFilters ?? false,
                capabilities?.HasUntrustworthyDataTypes ?? false,
                capabilities?.HasFrequentDeletions ?? false,
                capabilities?.HasKeys ?? false,
                !capabilities?.CannotCompareColumnsWithColumns ?? true,
                capabilities?.HasRelationships ?? false,
                GetTableIdList(capabilities?.TablesWithUntrustworthingTimestamp).ToList(),
                capabilities?.HasLookups ?? false,
                capabilities?.HasCrossDataSourceKey ?? false,
                capabilities?.HasCompositeTables ?? false,
                capabilities?.HasCollation ?? false,
                capabilities?.HasSecurity ?? false,
                capabilities?.HasAnalytics ?? false,
                GetInteractiveOAuthOptions(capabilities, allSettings),
                capabilities?.IncrementalFiltersOnly ?? false,
                capabilities?.SupportsRowDeletes ?? false,
                GetCompanyOptions(capabilities));
        }

        private Maybe<IQueryableOptions> GetIsQueryableOptions(MDataSourceCapabilities capabilities, MDataSourceSetting[] allSettings)
        {
            // Produces a value only when IsQueryable is set. Only the MOptionedQueryable subtype
            // supplies a disable condition and a message key.
            return (capabilities?.IsQueryable).Maybe().Select<IQueryableOptions>(o =>
            {
                // For the plain queryable type, the as-cast gives null, so the condition passed on
                // is empty and MessageKey is null.
                MOptionedQueryable optionedQueryable = o as MOptionedQueryable;
                var maybeOptionedQueryable = optionedQueryable.Maybe();
                return new QueryableOptions(
                    maybeOptionedQueryable.Select(q => _disabledOnConditionParser.GetDisabledOnSettingConditionFromMetadata(q.DisableOn, allSettings)),
                    optionedQueryable?.MessageKey
                );
            });
        }

        private Maybe<IInteractiveOAuthOptions> GetInteractiveOAuthOptions(MDataSourceCapabilities capabilities, MDataSourceSetting[] allSettings)
        {
            // Each DisableOn entry is parsed against the full settings array, and the mapping
            // stays lazy until that sequence is enumerated.
            return (capabilities?.InteractiveOAuthOptions)
                .Maybe()
                .Select<IInteractiveOAuthOptions>(o => new InteractiveOAuthOptions(
                    o.DisableOn.Select(c =>
                        _disabledOnConditionParser.GetDisabledOnSettingConditionFromMetadata(c, allSettings)),
                    o.Version,
                    o.UsesMultipleTokens,
                    o.SupportsTokenRevocation));
        }

        private static ICompanyOptions GetCompanyOptions(MDataSourceCapabilities capabilities)
        {
            // Returns null, not an empty object, when company options are absent, so consumers
            // must check for null before reading them. Only the key and the two flags are copied.
            if (capabilities?.CompanyOptions is not null)
                return new CompanyOptions(
                    capabilities.CompanyOptions.SettingKey,
                    capabilities.CompanyOptions.HasPrimaryCompany,
                    capabilities.CompanyOptions.HasCompanySourceParameters);
           return null;
        }

        private static ITableDescriptionCapabilities GetTableDescriptionCapabilities(MDataSourceCapabilities capabilities)
        {
            // Either level can be missing, and each missing value reads as false on its own.
            return new TableDescriptionCapabilities(capabilities?.TableDescriptions?.SuppliedWithTableList ?? false,
                capabilities?.TableDescriptions?.SuppliedOnDemand ?? false);
        }

        private static SourcePreviewSettings CreatePreviewSettings(MDataSourceMetadataModel metadata)
        {
            return new SourcePreviewSettings(metadata.PreviewSize);
        }

        private static SourceProcessSettings CreateProcessSettings(MDataSourceMetadataModel metadata)
        {
            return new SourceProcessSettings(metadata.MaxParallelQueries);
        }

        private static SourceLoadDefaultSettings? CreateDefaultLoadSettings(MDataSourceMetadataModel metadata)
        {
            // No default load settings means null. The incremental settings inside them are
            // optional on their own and can also be null.
            var metadataDefaultLoadSettings = metadata.DefaultLoadSettings;
            if (metadataDefaultLoadSettings is null)
                return null;
            var defaultIncrementalLoadSettings = CreateDefaultIncrementalLoadSettings(metadataDefaultLoadSettings.DefaultIncrementalLoadSettings);
            return new SourceLoadDefaultSettings(
                metadataDefaultLoadSettings.CreateColumnName,
                metadataDefaultLoadSettings.ModifiedColumnName,
                defaultIncrementalLoadSettings);
        }

        private static SourceIncrementalLoadTimestampColumnSettings? CreateDefaultIncrementalLoadSettings(MMetadataIncrementalLoadSettings? incrementalLoadSettingsMetadata)
        {
            if (incrementalLoadSettingsMetadata is null)
                return null;

            var columnName = incrementalLoadSettingsMetadata.ColumnName;
            // Only the two supported operators map; any other value throws before a settings
            // object is built.
            var comparisonOperator = GetTimestampComparisonOperator(incrementalLoadSettingsMetadata.ComparisonOperator);

            return new SourceIncrementalLoadTimestampColumnSettings(
                columnName!,
                comparisonOperator
            );
        }

        private static SourceTimestampComparisonOperator GetTimestampComparisonOperator(MComparisonOperator comparisonOperator)
        {
            // The exception names ComparisonOperator, so the error points at the field in the
            // metadata.
            return comparisonOperator switch
            {
                MComparisonOperator.GreaterThanOrEqualTo => SourceTimestampComparisonOperator.GreaterThanOrEqualTo,
                MComparisonOperator.GreaterThan => SourceTimestampComparisonOperator.GreaterThan,
                _ => throw new ArgumentOutOfRangeException(nameof(MMetadataIncrementalLoadSettings.ComparisonOperator))
            };
        }

        private static IReadOnlyList<SupportedProcessorArchitecture> GetSupportedProcessorArchitectures(MSupportedProcessorArchitecture[] processorArchitectures)
        {
            // Only a null array falls back to the default; an empty array stays empty. For
            // example, null becomes [X64] and [X86] stays [X86].
            var values = processorArchitectures?.Select(GetSupportedProcessorArchitecture).ToList() ?? null;
            if (values is null)
            {
                values = new List<SupportedProcessorArchitecture>(1);
                values.Add(SupportedProcessorArchitecture.X64);
            }
            return values;
        }

        private static SupportedProcessorArchitecture GetSupportedProcessorArchitecture(MSupportedProcessorArchitecture architecture)
        {
            // Only X86 and X64 map; any other value throws, naming ProcessorArchitectures.
            return architecture switch
            {
                MSupportedProcessorArchitecture.X86 => SupportedProcessorArchitecture.X86,
                MSupportedProcessorArchitecture.X64 => SupportedProcessorArchitecture.X64,
                _ => throw new ArgumentOutOfRangeException(nameof(MDataSourceMetadataModel.ProcessorArchitectures))
            };
        }

        private static LicenseLevel GetLicenseLevel(MLicenseLevel? metadataLicenseLevel)
        {
            // A missing license level reads as Standard. A defined but unlisted value throws
            // instead of falling back.
            return metadataLicenseLevel switch
            {
                MLicenseLevel.Free => LicenseLevel.Free,
                MLicenseLevel.Standard => LicenseLevel.Standard,
                MLicenseLevel.Advanced => LicenseLevel.Advanced,
                null => LicenseLevel.Standard,
                _ => throw new ArgumentOutOfRangeException(nameof(MDataSourceMetadataModel.LicenseLevel))
            };
        }

        private static IEnumerable<VirtualTableId> GetTableIdList(
            IEnumerable<MVirtualTableId>? mVirtualTableIds)
        {
            // Null input gives an empty sequence. The result is lazy, so callers call ToList to
            // fix it.
            return mVirtualTableIds?.Select(f => new VirtualTableId(f.Schema, f.Table)) ?? Enumerable.Empty<VirtualTableId>();
        }
    }
}
