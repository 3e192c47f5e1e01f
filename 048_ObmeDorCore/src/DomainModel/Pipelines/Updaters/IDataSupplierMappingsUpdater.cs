/*
 * Declares adding relationship mappings for the source table column or the data source column
 * between the fkPipelines and pkPipelines read-only lists.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDataSupplierMappingsUpdater
{
    void AddSourceTableColumnRelationshipMappings(IReadOnlyList<IPipeline> fkPipelines, IReadOnlyList<IPipeline> pkPipelines);

    void AddDataSourceColumnRelationshipMappings(IReadOnlyList<IPipeline> fkPipelines, IReadOnlyList<IPipeline> pkPipelines);
}
