namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Provides the initial step that passes only its underlying table/flat-file through to further steps.
/// </summary>
public class InitialPassThroughStep : Step, IInitialPassThroughStep
{
    /// <summary>
    /// Carries no settings of its own; all behaviour comes from the common step implementation.
    /// </summary>
    public InitialPassThroughStep(ICommonStepImplementation commonStepImplementation) : base(commonStepImplementation) { }
}
