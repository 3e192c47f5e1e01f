using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// Data source settings, tagged with an optional version.
    /// </summary>
    public class SDataSourceSettingCollection
    {
        /// <summary>The stored type name (068's data-source upgraders match and write it).</summary>
        public const string ClassName = "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel";

        public string? Version { get; set; }

        public List<ISDataSourceSetting> Settings { get; set; } = null!;
    }
}
