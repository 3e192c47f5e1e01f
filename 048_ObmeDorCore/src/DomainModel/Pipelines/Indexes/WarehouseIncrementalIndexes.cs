/*
 * Emits an index for each column that is a warehouse modified-time or created-time column, flagged
 * for both staging and warehouse. Columns come from the pipeline schema and then from the loader's
 * staging schema, de-duplicated by database name. A column present in both schemas therefore
 * yields one index, using the pipeline schema's copy.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

[SingleInstance]
public class WarehouseIncrementalIndexes : ISystemPipelineIndexes
{
    public IEnumerable<ISystemPipelineIndex> Get(IPipeline pipeline)
    {
        IEnumerable<IColumn> columns = pipeline.Schema.Columns.Concat(pipeline.Loader.StagingSchema.Columns)
            .DistinctBy(c => c.Name.Database);

        // A column that counts as both a modified-time and a created-time column gets only the
        // modified-time index, because that check runs first. Indexes are yielded lazily as the
        // sequence is enumerated.
        foreach (IColumn column in columns)
        {
            if (column.IsWarehouseModifiedTimeColumn())
            {
                yield return CreateIncrementalLoadIndex(SystemIndexText.WarehouseModifiedTimeIndexName,
                    SystemIndexText.WarehouseModifiedTimeIndexDesc, column);
            }
            else if (column.IsWarehouseCreatedTimeColumn())
            {
                yield return CreateIncrementalLoadIndex(SystemIndexText.WarehouseCreatedTimeIndexName,
                    SystemIndexText.WarehouseCreatedTimeIndexDesc, column);
            }
        }
    }


    private static SystemPipelineIndex CreateIncrementalLoadIndex(string name, string description, IColumn column)
    {
        return new SystemPipelineIndex(name, description, false, new PipelineIndexColumn(
            PipelineIndexColumnId.New(), new LocalColumnReference(column)).ToEnumerable(),
            PipelineIndexLocation.Staging | PipelineIndexLocation.Warehouse);
    }
}
