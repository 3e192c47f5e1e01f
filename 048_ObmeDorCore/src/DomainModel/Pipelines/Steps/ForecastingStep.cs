/*
 * Exposes the forecasting settings of a step through a state object passed in at construction.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public class ForecastingStep : Step, IForecastingStep
    {
        private readonly ForecastingStepState state;

        public ForecastingStep(
            ICommonStepImplementation commonStepImplementation,
            ForecastingStepState state
            )
            : base(commonStepImplementation)
        {
            this.state = state;
        }

        public ForecastingSettings ForecastingSettings
        {
            get
            {
                // Both accessors go through the state object, so the step keeps no copy of the
                // settings.
                return this.state.ForecastingSettings;
            }

            set
            {
                this.state.ForecastingSettings = value;
            }
        }

    }
}
