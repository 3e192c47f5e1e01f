/*
 * Identifies one virtual table within a configured data source. Its equality tolerates a missing
 * schema name.
 */
using System;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class VirtualDataSupplier : IVirtualDataSupplier
    {
        public VirtualDataSupplier(IConfiguredDataSource dataSource, VirtualTableId tableId)
        {
            DataSource = dataSource;
            TableId = tableId;
        }


        public IConfiguredDataSource DataSource { get; }
        public VirtualTableId TableId { get; }

        public override bool Equals(object obj) =>
            obj is IVirtualDataSupplier other &&
            other.DataSource.Equals(DataSource) &&
            TableIdMatches(other.TableId, TableId);

        /// <summary>
        /// If either schema is null or empty, only the table names are compared. For example, an id
        /// with no schema and table Orders matches schema dbo with table Orders.
        /// </summary>
        private static bool TableIdMatches(VirtualTableId t1, VirtualTableId t2) =>
            t1.Schema.IsNullOrEmpty() || t2.Schema.IsNullOrEmpty() 
                ? t1.Table == t2.Table
                : t1.Equals(t2);

        /// <summary>
        /// The hash uses only the table name and data source id, so ids that match without a schema
        /// hash the same.
        /// </summary>
        public override int GetHashCode() => 
            TableId.Table.GetHashCode() ^ DataSource.Id.GetHashCode();

    }
}
