/*
 * Mapping step type that passes its state and common step implementation straight to
 * MappingStepBase and adds nothing of its own.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public class MappingStep : MappingStepBase, IMappingStep
    {
        public MappingStep(MappingStepState state,
                          ICommonStepImplementation commonStepImplementation)
            : base(state, commonStepImplementation)
        { }
    }
}
