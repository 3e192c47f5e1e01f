namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// The first step of a pipeline: a pass-through or a mapping step (dispatch with Match/Switch).
    /// </summary>
    public interface IInitialStep : IStep
    {
    }
}
