/*
 * Bundles the settings, stored blobs, localised text, metadata and condition judge used to
 * summarise one data source, and decides whether a setting is enabled by testing its disabled
 * condition against them.
 */
using ObmeDor.Core.Source;
using GarmeFen.Core;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Resources.SummaryBuilders;

public record DataSourceSummaryContext(
    IDataSourceSettingCollection SettingCollection,
    SummaryFileStreamProvider StoredFile,
    TextCollection TextCollection,
    IDataSourceMetadataModel Metadata,
    IDataSourceConditionSatisfiedJudge ConditionSatisfiedJudge,
    bool HasDataGateway)
{
    public IDataSourceSettingsMetadataDefinitions? SettingMetadataDefinitions => Metadata.SettingMetadataDefinitions;

    public bool SettingEnabled(IDataSourceSettingMetadata settingMetadata)
    {
        try
        {
            return !ConditionSatisfiedJudge.Satisfies(settingMetadata.DisabledCondition, SettingCollection,
                StoredFile, HasDataGateway);
        }
        catch (DataSourceSettingNotFoundException)
        {
            // A condition that refers to a setting missing from the collection counts as disabled
            // rather than failing the summary.
            return false;
        }
    }
}
