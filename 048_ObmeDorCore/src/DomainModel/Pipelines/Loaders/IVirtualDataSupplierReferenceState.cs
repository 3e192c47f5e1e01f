/*
 * Pairs a non-null data source reference state with a non-null virtual table id.
 */
using JetBrains.Annotations;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IVirtualDataSupplierReferenceState
{
    [NotNull]
    IDataSourceReferenceState DataSourceReference { get; }

    [NotNull]
    VirtualTableId TableId { get; }
}
