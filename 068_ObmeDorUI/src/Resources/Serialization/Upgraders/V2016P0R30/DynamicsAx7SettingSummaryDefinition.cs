/*
 * Describes the DynamicsAx7DataSource type with name pairs; a ClientId pair takes the place of the
 * port pairs used by the DynamicsAx5 and DynamicsAx6 definitions.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public class DynamicsAx7SettingSummaryDefinition : IDynamicsAxDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7";

        /// <summary>
        /// User and Password appear only in this list; the refresh list keeps ClientId and AxServer
        /// and adds Partition, and both build a new array on each read.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> TestConnectionSettings => new[]
        {
            new KeyValuePair<string, string>("ClientId", "AxClientId"),
            new KeyValuePair<string, string>("AxServer", "AxServer"),
            new KeyValuePair<string, string>("User", "AxUserName"),
            new KeyValuePair<string, string>("Password", "AxPassword")
        };

        public IReadOnlyList<KeyValuePair<string, string>> RefreshSchemaSettings => new[]
        {
            new KeyValuePair<string, string>("ClientId", "AxClientId"),
            new KeyValuePair<string, string>("AxServer", "AxServer"),
            new KeyValuePair<string, string>("Partition", "AxPartition")
        };
    }
}
