/*
 * Pairs a virtual data supplier reference with its source table schema.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierReferenceSourceTableSchema
{
    IVirtualDataSupplierReference DataSupplierReference { get; }
    ISourceSchema SourceTableSchema { get; }
}
