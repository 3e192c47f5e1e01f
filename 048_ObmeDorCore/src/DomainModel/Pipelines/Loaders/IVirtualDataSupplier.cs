/*
 * Pairs a non-null configured data source with a non-null virtual table id.
 */
using JetBrains.Annotations;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IVirtualDataSupplier
    {
        [NotNull]
        IConfiguredDataSource DataSource { get; }

        [NotNull]
        VirtualTableId TableId { get; }
    }
}
