/*
 * Plugs the SQL Server client factory into a shared wrapper base class, which also receives the
 * warehouse query timeout setting, and exposes command creation through IDbProviderFactory; the
 * class is marked single-instance without registration under its implemented interfaces.
 */
using System.Data.Common;
using Autofac.AttributeExtensions;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Factory for creating MsSqlServer database provider
    /// </summary>
    [SingleInstance(AsImplementedInterfaces = false)]
    public class MsSqlServerDbProviderFactory : DbProviderFactoryWrapper, IDbProviderFactory
    {


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="warehouseQueryTimeoutSetting">Warehouse query timeout setting</param>
        public MsSqlServerDbProviderFactory(WarehouseQueryTimeoutSetting warehouseQueryTimeoutSetting) : base(warehouseQueryTimeoutSetting)
        {

        }

        /// <inheritdoc />
        protected override DbProviderFactory ProviderFactory => SqlClientFactory.Instance;


        /// <summary>
        /// Explicit interface implementation: the method is reachable only through an
        /// IDbProviderFactory reference, and it forwards unchanged to the base wrapper's
        /// CreateDbCommand.
        /// </summary>
        DbCommand IDbProviderFactory.CreateDbCommand(DbConnection connection) => base.CreateDbCommand(connection);
    }
}
