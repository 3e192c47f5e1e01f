/*
 * Declares adding a column to a step, with the caller supplying both the date-time column id and
 * the date column id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddTruncatedDateColumnUpdater
{
    void AddTruncatedDateColumn(IPipeline pipeline, IStep step, ColumnId dateTimeColumnId, ColumnId dateColumnId);
}
