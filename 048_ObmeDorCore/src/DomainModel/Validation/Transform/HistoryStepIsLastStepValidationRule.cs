/*
 * Errors unless the pipeline's history step is its last step, ignoring any trailing
 * ICommonOutputStep steps; when there is no history step the rule returns null.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System.Linq;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;

    public class HistoryStepIsLastStepValidationRule : IValidationRule
    {
        private readonly IPipeline pipeline;
        private readonly IHistoryStepProvider historyStepProvider;

        public HistoryStepIsLastStepValidationRule(IValidationContext validationContext, IPipeline pipeline, IHistoryStepProvider historyStepProvider)
        {
            this.pipeline = pipeline;
            this.historyStepProvider = historyStepProvider;
            this.ValidationContext = validationContext;
        }
        
        public System.Enum Code => ValidationCode.HistoryStepNotLastStep;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var historyStep = this.historyStepProvider.GetHistoryStep(this.pipeline);
            if (historyStep is null)
            {
                return null;
            }

            // Example: steps [Load, History, Output], with Output an ICommonOutputStep, compare
            // History with History and pass. Last throws InvalidOperationException if no step
            // qualifies, and the static Equals tolerates null on either side.
            return Equals(
                historyStep,
                this.pipeline.Steps.Last(s => s is not ICommonOutputStep));
        }
    }
}
