/*
 * Pairs an index column id with the local column it references.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    public interface IPipelineIndexColumn
    {
        PipelineIndexColumnId Id { get; }

        ILocalColumnReference Column { get; }
    }
}
