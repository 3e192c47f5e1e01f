/*
 * Has the same shape as the virtual data supplier, but holds a non-null data source reference
 * instead of a configured data source.
 */
using JetBrains.Annotations;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IVirtualDataSupplierReference
    {
        [NotNull]
        IDataSourceReference DataSourceReference { get; }

        [NotNull]
        VirtualTableId TableId { get; }
    }
}
