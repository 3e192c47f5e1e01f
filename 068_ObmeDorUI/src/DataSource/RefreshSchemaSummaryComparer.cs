using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Tells whether a data source's source schema is still fresh: the summary stored at the last
/// schema refresh and one built now agree on the settings that affect tables (by the settings
/// metadata), on the stored file (used, and its content hash) and on the data gateway.
/// </summary>
public class RefreshSchemaSummaryComparer
{
    private readonly IDataSourceSettingComparer settingComparer;
    private readonly IDataSourceSettingsMetadata settingsMetadata;

    public RefreshSchemaSummaryComparer(IDataSourceSettingComparer settingComparer, IDataSourceSettingsMetadata settingsMetadata)
    {
        this.settingComparer = settingComparer;
        this.settingsMetadata = settingsMetadata;
    }

    public bool SummariesEqual(RefreshSchemaTriggerSummary stored, RefreshSchemaTriggerSummary current) =>
        settingComparer.Equals(stored.Settings, current.Settings, settingsMetadata.AffectsTablesKeys)
        && stored.UseStoredFile == current.UseStoredFile
        && stored.StoredFileHash == current.StoredFileHash
        && stored.DataGatewayId.Equals(current.DataGatewayId);
}
