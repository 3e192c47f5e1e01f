using Pelvazo.Collections;
using ObmeDor.DataSource;

namespace ObmeDor.Core.Source;

/// <summary>
/// What a data source's connection was last tested with (settings, architecture, stored file and
/// gateway), so a later test can tell whether the known connection status is still fresh.
/// </summary>
public class TestConnectionTriggerSummary
{
    public TestConnectionTriggerSummary(IDataSourceSettingCollection settings, ProcessorArchitecture processorArchitecture, bool? useStoredFile, string storedFileHash, Maybe<DataGatewayId> dataGatewayId)
    {
        Settings = settings;
        ProcessorArchitecture = processorArchitecture;
        UseStoredFile = useStoredFile;
        StoredFileHash = storedFileHash;
        DataGatewayId = dataGatewayId;
    }

    public IDataSourceSettingCollection Settings { get; }
    public ProcessorArchitecture ProcessorArchitecture { get; }
    public bool? UseStoredFile { get; }
    public string StoredFileHash { get; }
    public Maybe<DataGatewayId> DataGatewayId { get; }
}
