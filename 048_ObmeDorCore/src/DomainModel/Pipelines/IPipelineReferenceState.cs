namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Stored reference to a pipeline of the model (its domain id, resource id and name).
    /// </summary>
    public interface IPipelineReferenceState : IDomainReferenceState
    {
    }
}
