/*
 * Describes the DynamicsAx6DataSource type with name pairs like the other DynamicsAx definitions,
 * adding a WsdlPort pair to both lists.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public class DynamicsAx6SettingSummaryDefinition : IDynamicsAxDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6";

        /// <summary>
        /// Here User pairs with AxUser, whereas the DynamicsAx5 and DynamicsAx7 definitions pair it
        /// with AxUserName.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> TestConnectionSettings => new[]
        {
            new KeyValuePair<string, string>("TcpPort", "AxTcpPort"),
            new KeyValuePair<string, string>("WsdlPort", "AxWsdlPort"),
            new KeyValuePair<string, string>("AxServer", "AxServer"),
            new KeyValuePair<string, string>("User", "AxUser"),
            new KeyValuePair<string, string>("Password", "AxPassword")
        };

        /// <summary>
        /// Partition appears only in the refresh list, and the user and password pairs only in the
        /// test list.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> RefreshSchemaSettings => new[]
        {
            new KeyValuePair<string, string>("TcpPort", "AxTcpPort"),
            new KeyValuePair<string, string>("WsdlPort", "AxWsdlPort"),
            new KeyValuePair<string, string>("Partition", "AxPartition"),
            new KeyValuePair<string, string>("AxServer", "AxServer")
        };
    }
}
