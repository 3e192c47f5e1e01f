/*
 * Creates provider commands that carry a warehouse query timeout, while subclasses supply the
 * concrete DbProviderFactory.
 */
using System;
using System.Data.Common;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Warehouse
{
    public abstract class DbProviderFactoryWrapper
    {
        private readonly WarehouseQueryTimeoutSetting warehouseQueryTimeoutSetting;

        protected abstract DbProviderFactory ProviderFactory { get; }

        protected DbProviderFactoryWrapper(WarehouseQueryTimeoutSetting warehouseQueryTimeoutSetting)
        {
            this.warehouseQueryTimeoutSetting = warehouseQueryTimeoutSetting;
        }

        /// <summary>
        /// The setting value is read as minutes and converted to seconds on each use, so 5 becomes
        /// 300; the int cast drops any fractional second.
        /// </summary>
        private int CommandTimeout =>
            (int)TimeSpan.FromMinutes(warehouseQueryTimeoutSetting.Value).TotalSeconds;

        public DbCommand CreateDbCommand(DbConnection connection)
        {
            var command = ProviderFactory.CreateCommand();
            command.Connection = connection;
            command.CommandTimeout = CommandTimeout;
            return command;
        }
    }
}
