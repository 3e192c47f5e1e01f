/*
 * State form that pairs a virtual data supplier reference state with its source schema.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierReferenceSourceTableSchemaState
{
    IVirtualDataSupplierReferenceState DataSupplierReference { get; }
    ISourceSchema SourceTableSchema { get; }
}
