/*
 * Exposes one database's MS SQL Server connection for Analysis Services use. Its three connection
 * strings are each built on demand by MsSqlConnectionStringBuilder from the same connection info,
 * alongside the managed provider name, an impersonation context and schema info.
 */
using ObmeDor.Core.Warehouse;
using ObmeDor.Ssas.Common;
using ObmeDor.Warehouse.MsSqlServer;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.ModelServers
{
    public class MsSqlServerAnalysisServicesWarehouseConnectionInfo : IWarehouseConnectionInfo
    {
        public MsSqlServerAnalysisServicesWarehouseConnectionInfo(MsSqlServerConnectionInfo connectionInfo)
        {
            DatabaseConnectionInfo = connectionInfo;
        }

        public string AnalysisServicesConnectionString => MsSqlConnectionStringBuilder.AnalysisServicesConnectionString(DatabaseConnectionInfo);

        public string TabularConnectionString => MsSqlConnectionStringBuilder.TabularConnectionString(DatabaseConnectionInfo);

        public string PowerBIConnectionString => MsSqlConnectionStringBuilder.PowerBIConnectionString(DatabaseConnectionInfo);

        public string AnalysisServicesManagedProvider => "System.Data.SqlClient";

        public ImpersonationContext GetImpersonationContext()
        {
            // Only SQL authentication carries credentials into the impersonation context. Any
            // other mode gets the parameterless context, so the user name and password are not
            // passed on.
            if (DatabaseConnectionInfo.ServerConnectionInfo.Authentication != DatabaseAuthentication.Sql)
            {
                return new ImpersonationContext();
            }
            return new ImpersonationContext(DatabaseConnectionInfo.ServerConnectionInfo.UserName, DatabaseConnectionInfo.ServerConnectionInfo.Password);
        }

        /// <summary>
        /// Uses the shared default schema info, not one built from this connection.
        /// </summary>
        public INamedTableIdResolver SchemaInfo => MsSqlServerWarehouseSchemaInfo.Default;

        private MsSqlServerConnectionInfo DatabaseConnectionInfo { get; }
    }
}
