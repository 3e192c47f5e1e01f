using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// A data source's settings after a loader's overrides are applied (what the effective settings provider returns and
    /// the loader summaries read).
    /// </summary>
    public class DataSourceEffectiveSettings
    {
        public DataSourceEffectiveSettings(IReadOnlyList<IDataSourceSetting> settings)
        {
            Settings = settings;
        }

        public IReadOnlyList<IDataSourceSetting> Settings { get; }
    }
}
