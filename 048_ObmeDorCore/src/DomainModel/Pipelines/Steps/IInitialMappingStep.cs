namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// An initial step that maps the loader's columns.
    /// </summary>
    public interface IInitialMappingStep : IInitialStep, IMappingStepBase
    {
    }
}
