using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Tells whether a data source's last connection test still holds: the summary stored with the
/// result and one built now agree on the settings that affect the connection (by the settings
/// metadata), the processor architecture, the stored file (used, and its content hash) and the
/// data gateway.
/// </summary>
public class TestConnectionSummaryComparer
{
    private readonly IDataSourceSettingComparer settingComparer;
    private readonly IDataSourceSettingsMetadata settingsMetadata;

    public TestConnectionSummaryComparer(IDataSourceSettingComparer settingComparer, IDataSourceSettingsMetadata settingsMetadata)
    {
        this.settingComparer = settingComparer;
        this.settingsMetadata = settingsMetadata;
    }

    public bool SummariesEqual(TestConnectionTriggerSummary stored, TestConnectionTriggerSummary current) =>
        settingComparer.Equals(stored.Settings, current.Settings, settingsMetadata.AffectsConnectionKeys)
        && stored.ProcessorArchitecture == current.ProcessorArchitecture
        && stored.UseStoredFile == current.UseStoredFile
        && stored.StoredFileHash == current.StoredFileHash
        && stored.DataGatewayId.Equals(current.DataGatewayId);
}
