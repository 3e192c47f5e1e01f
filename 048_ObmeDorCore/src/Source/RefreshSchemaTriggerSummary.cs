using Pelvazo.Collections;

namespace ObmeDor.Core.Source;

/// <summary>
/// What a data source's schema was last refreshed with (settings, stored file and gateway), so a
/// later refresh can tell whether the stored schema is still fresh.
/// </summary>
public class RefreshSchemaTriggerSummary
{
    public RefreshSchemaTriggerSummary(IDataSourceSettingCollection settings, bool? useStoredFile, string storedFileHash, Maybe<DataGatewayId> dataGatewayId)
    {
        Settings = settings;
        UseStoredFile = useStoredFile;
        StoredFileHash = storedFileHash;
        DataGatewayId = dataGatewayId;
    }

    public IDataSourceSettingCollection Settings { get; }
    public bool? UseStoredFile { get; }
    public string StoredFileHash { get; }
    public Maybe<DataGatewayId> DataGatewayId { get; }
}
