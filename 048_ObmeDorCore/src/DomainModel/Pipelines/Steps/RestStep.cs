/*
 * Exposes the REST settings of a step through a state object passed in at construction.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public class RestStep : Step, IRestStep
    {
        private readonly RestStepState state;

        public RestStep(
            ICommonStepImplementation commonStepImplementation,
            RestStepState state
            )
            : base(commonStepImplementation)
        {
            this.state = state;
        }

        public RestSettings RestSettings
        {
            get
            {
                // Both accessors go through the state object, so the step keeps no copy of the
                // settings.
                return this.state.RestSettings;
            }

            set
            {
                this.state.RestSettings = value;
            }
        }

    }
}
