namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Provides the initial mapping step that initiates a pipeline.
/// </summary>
public class InitialMappingStep : MappingStepBase, IInitialMappingStep
{
    /// <summary>
    /// All behaviour comes from MappingStepBase and the common step implementation.
    /// </summary>
    public InitialMappingStep(InitialMappingStepState state, ICommonStepImplementation commonStepImplementation) 
        : base(state, commonStepImplementation)
    { }
}
