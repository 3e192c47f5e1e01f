namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// A mapping step after the first one.
    /// </summary>
    public interface IMappingStep : IMappingStepBase
    {
    }
}
