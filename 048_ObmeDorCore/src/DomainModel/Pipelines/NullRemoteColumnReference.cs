/*
 * A null-object remote column reference. Every property and Resolve return null, and Clone returns
 * the same instance because there is no state to copy.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class NullRemoteColumnReference : IRemoteColumnReference
{
    public DisplayName Name => null;

    public DatabaseName DatabaseName => null;

    public ColumnId ColumnId => null;

    public IColumn? Resolve(IPipelineTableSchema schema)
    {
        return null;
    }

    public IRemoteColumnReference Clone()
    {
        return this;
    }
}
