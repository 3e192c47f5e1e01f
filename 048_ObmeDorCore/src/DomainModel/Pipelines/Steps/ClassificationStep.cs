/*
 * A pipeline step whose classification settings come from its state record; other behavior comes
 * from the Step base through the common implementation.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public class ClassificationStep : Step, IClassificationStep
    {
        public ClassificationStep(ICommonStepImplementation commonStepImplementation, ClassificationStepState state)
            : base(commonStepImplementation)
        {
            _state = state;
        }

        public ClassificationSettings ClassificationSettings => _state.ClassificationSettings;

        private readonly ClassificationStepState _state;
    }
}
