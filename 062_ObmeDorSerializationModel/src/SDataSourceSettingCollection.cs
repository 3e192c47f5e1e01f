using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// Data source settings, tagged with an optional version.
    /// </summary>
    public class SDataSourceSettingCollection
    {
        public string? Version { get; set; }

        public List<ISDataSourceSetting> Settings { get; set; } = null!;
    }
}
