/*
 * Reads typed data source properties into DataSourceSetting values; the reader adds a data source
 * type name and a version range to the base provider.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders
{
    public interface ITypedPropertiesDataSourceSettingsReader : ITypedPropertiesToDictionaryDataSourceSettingsProvider
    {
        string DataSourceTypeName { get; }

        global::System.Version FromVersion { get; }

        global::System.Version ToVersion { get; }
    }

    public interface ITypedPropertiesToDictionaryDataSourceSettingsProvider
    {
        /// <summary>
        /// Takes the type property JSON objects as a read-only list and reports through the
        /// supplied upgrade message logger.
        /// </summary>
        IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger);
    }
}
