/*
 * Two summary definition shapes for data source settings: the first returns setting names from
 * methods, and the second holds string key-value pairs in properties.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public interface IDataSourceSettingsSummaryDefinition
    {
        string DataSourceTypeName { get; }
        IEnumerable<string> TestConnectionSettings();
        IEnumerable<string> RefreshSchemaSettings();
    }

    public interface IDynamicsAxDataSourceSettingsSummaryDefinition
    {
        string DataSourceTypeName { get; }
        /// <summary>
        /// Read-only lists, so callers see a fixed count and can index them.
        /// </summary>
        IReadOnlyList<KeyValuePair<string, string>> TestConnectionSettings { get; }
        IReadOnlyList<KeyValuePair<string, string>> RefreshSchemaSettings { get; }
    }
}
