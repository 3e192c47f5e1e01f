/*
 * Builds a default state for a data source package from its metadata. Each part of the state takes
 * the metadata's default when present and a fixed fallback otherwise. The settings collection is
 * filled with one default-valued setting per setting definition and stamped with the definitions'
 * version.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Registered as a single instance; it keeps only the preview settings provider, so Create holds no
/// per-call state.
/// </summary>
[SingleInstance]
public class DataSourceStateFactory
{
    private readonly IPreviewSettingsProvider _previewSettingsProvider;

    public DataSourceStateFactory(IPreviewSettingsProvider previewSettingsProvider)
    {
        _previewSettingsProvider = previewSettingsProvider;
    }

    public IDataSourceState Create(DataSourcePackageId packageId, ProcessorArchitecture processorArchitecture, IDataSourceMetadataModel metadata)
    {
        // When the metadata gives no preview size, the mapped value is null and the provider's
        // data source default is used instead.
        var defaultPreviewSettings = metadata.DefaultPreviewSettings.PreviewSize.SafeStruct(size => new PreviewSettings(size)
        ) ?? _previewSettingsProvider.DataSourceDefault;

        // Without a MaxParallelQueries default, process settings use 5.
        var defaultProcessSettings = metadata.DefaultProcessSettings.MaxParallelQueries.SafeStruct(n => new ProcessSettings(n)
        ) ?? new ProcessSettings(5);

        // Only the first ProfileSettings argument depends on ProvidesAllRelationships: it is false
        // when the source provides all relationships and true otherwise.
        var defaultProfileSettings =
            metadata.Capabilities.ProvidesAllRelationships
                ? new ProfileSettings(false, true)
                : new ProfileSettings(true, true);

        var defaultIncrementalLoadSettings =
            IncrementalLoadTimestampColumnSettings.From(metadata.DefaultLoadSettings?.DefaultIncrementalLoadSettings);

        var autoSourceLoadDefaults = new AutoSourceLoadDefaults(
            metadata.DefaultLoadSettings?.CreateColumnName, 
            metadata.DefaultLoadSettings?.ModifiedColumnName);
        

        var settings = CreateDefaultDataSourceSettings(metadata);

        // Cloud sources get the cloud retry constants; all others get none.
        var retrySettings = metadata.IsCloud ?  PipelineRetrySettingsConstants.CloudDatasource : PipelineRetrySettingsConstants.NoRetry; 
        
        // The time zone always starts as UTC, whatever the metadata contains.
        var dataSourceState = new DataSourceState(
            packageId,
            settings,            
            processorArchitecture,
            defaultPreviewSettings,
            defaultProcessSettings,
            defaultProfileSettings,
            defaultIncrementalLoadSettings,
            autoSourceLoadDefaults,
            new BclTimeZoneId(TimeZoneInfo.Utc.Id),
            retrySettings);

        return dataSourceState;
    }

    private static IDataSourceSettingCollection CreateDefaultDataSourceSettings(IDataSourceMetadataModel dataSourceMetadata)
    {
        return new DataSourceSettingCollection(
            dataSourceMetadata.SettingMetadataDefinitions.AllSettingsMetadata.Select(s =>
                DataSourceSettingDefaultValueProvider.GetDefaultValue(s))
                , dataSourceMetadata.SettingMetadataDefinitions.Version);
    }
}
