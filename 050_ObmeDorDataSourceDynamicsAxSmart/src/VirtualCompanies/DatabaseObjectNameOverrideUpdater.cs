/*
 * Records a replacement database-object name for one column on the pipeline's loader, then has the
 * column-name updater apply that change across the same pipeline.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;

internal class DatabaseObjectNameOverrideUpdater : ISetNameOverrideUpdater
{
    private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;
    private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;

    public DatabaseObjectNameOverrideUpdater(IChangeColumnNameUpdater changeColumnNameUpdater,
        IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        _changeColumnNameUpdater = changeColumnNameUpdater;
        _pipeline = pipeline;
    }

    public void SetNameOverride(IDatabaseObjectName nameOptions, ColumnId columnId)
    {
        // The override is stored on the loader first, so it is already in place when the
        // pipeline-wide column-name update runs on the next line.
        _pipeline.Loader.SetOverride(columnId, new LoaderColumnUpdateOptions(nameOptions));
        _changeColumnNameUpdater.UpdateColumnNameInPipeline(_pipeline, columnId);
    }
}
