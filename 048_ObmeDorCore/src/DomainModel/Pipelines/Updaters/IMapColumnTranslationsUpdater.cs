/*
 * Declares moving translations from one column id to another within a pipeline.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IMapColumnTranslationsUpdater
{
    void MoveTranslationsToColumn(IPipeline pipeline, ColumnId sourceId, ColumnId targetId);
}
