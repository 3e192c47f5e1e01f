/*
 * Holds a read-only list of supplier reference schema states.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierSourceTableSchemaStates
{
    IReadOnlyList<IDataSupplierReferenceSourceTableSchemaState> AllSchemas { get; }
}
