using System.Collections.Generic;

namespace ObmeDor.Core.Source;

/// <summary>
/// A loader's effective data source settings as its schema summary keeps them (built by the query loader's summary
/// builder and by 008's serialization converter).
/// </summary>
public class DataSourceSummarizedSettings : IDataSourceSummarizedSettings
{
    public DataSourceSummarizedSettings(IReadOnlyList<IDataSourceSetting> settings)
    {
        Settings = settings;
    }

    public IReadOnlyList<IDataSourceSetting> Settings { get; }
}
