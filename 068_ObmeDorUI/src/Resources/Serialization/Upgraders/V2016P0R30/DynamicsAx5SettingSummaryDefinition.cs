/*
 * Describes the DynamicsAx5DataSource type as lists of name pairs, each pairing a first name with
 * an Ax-prefixed second name, e.g. TcpPort with AxTcpPort.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public class DynamicsAx5SettingSummaryDefinition : IDynamicsAxDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5";

        /// <summary>
        /// Both properties build a new array on each read; the refresh list is the first two test
        /// pairs, without the user and password pairs.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> TestConnectionSettings => new[] 
        { 
            new KeyValuePair<string, string>("TcpPort", "AxTcpPort"), 
            new KeyValuePair<string, string>("AxServer", "AxServer"), 
            new KeyValuePair<string, string>("User", "AxUserName"), 
            new KeyValuePair<string, string>("Password", "AxPassword") 
        };

        public IReadOnlyList<KeyValuePair<string, string>> RefreshSchemaSettings => new[]
        {
            new KeyValuePair<string, string>("TcpPort", "AxTcpPort"),
            new KeyValuePair<string, string>("AxServer", "AxServer")
        };
    }
}
