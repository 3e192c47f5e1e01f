/*
 * Pairs an index-column id with a reference to the local column the index covers; both are fixed
 * at construction.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

public class PipelineIndexColumn : IPipelineIndexColumn
{
    public PipelineIndexColumn(PipelineIndexColumnId id, ILocalColumnReference column)
    {
        Id = id;
        Column = column;
    }

    public PipelineIndexColumnId Id { get; }
    public ILocalColumnReference Column { get; }
}
