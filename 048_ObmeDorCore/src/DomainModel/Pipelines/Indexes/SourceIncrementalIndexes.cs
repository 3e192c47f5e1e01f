/*
 * Supplies source incremental indexes only for pipelines loaded from a data source table or a data
 * source query. Each such loader's load settings, source schema and staging schema are passed to
 * the injected creator. Date-settings, data-entry, pipeline and warehouse-query loaders contribute
 * no indexes.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

[SingleInstance]
public class SourceIncrementalIndexes : ISystemPipelineIndexes
{
    private readonly ISourceIncrementalColumnIndexCreator _sourceIncrementalColumnIndexCreator;

    public SourceIncrementalIndexes(ISourceIncrementalColumnIndexCreator sourceIncrementalColumnIndexCreator)
    {
        _sourceIncrementalColumnIndexCreator = sourceIncrementalColumnIndexCreator;
    }


    public IEnumerable<ISystemPipelineIndex> Get(IPipeline pipeline)
    {
        // Match takes one handler per loader kind, so every kind is listed, and the kinds without
        // incremental source loading return an empty sequence.
        return pipeline.Loader.Match(
            dataSourceTableLoader => _sourceIncrementalColumnIndexCreator.Create(dataSourceTableLoader.SourceLoadSettings,
                dataSourceTableLoader.SourceSchema, dataSourceTableLoader.StagingSchema),
            dataSourceQueryLoader => _sourceIncrementalColumnIndexCreator.Create(dataSourceQueryLoader.SourceLoadSettings,
                dataSourceQueryLoader.SourceSchema, dataSourceQueryLoader.StagingSchema),
            (IFromDateSettingsLoader _) => [],
            (IFromDataEntryLoader _) => [],
            (IFromPipelineLoader _) => [],
            (IFromWarehouseQueryLoader _) => []);
    }
}
