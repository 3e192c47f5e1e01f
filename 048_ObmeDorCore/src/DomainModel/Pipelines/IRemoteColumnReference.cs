namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Reference to a column of another pipeline (the remote side of a relationship); resolved against
/// that pipeline's schema.
/// </summary>
public interface IRemoteColumnReference : IColumnReference
{
    IRemoteColumnReference Clone();
}
