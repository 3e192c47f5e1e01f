/*
 * Identifies one data supply: its configured data source, its virtual table and its source table.
 */
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplier
{
    IConfiguredDataSource DataSource { get; }
    VirtualTableId VirtualTable { get; }
    SourceTableId SourceTable { get; }
}
