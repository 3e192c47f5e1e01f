/*
 * Errors unless exactly one pipeline step is matched by the ninth MatchSpecific handler.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System.Linq;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;

    public class HistoryStepIsSingularValidationRule : IValidationRule
    {
        private readonly IPipeline pipeline;

        public HistoryStepIsSingularValidationRule(IValidationContext validationContext, IPipeline pipeline)
        {
            this.pipeline = pipeline;
            this.ValidationContext = validationContext;
        }
        
        public System.Enum Code => ValidationCode.HistoryStepNotSingular;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Only the ninth handler returns true and the first returns false, so Count tallies
            // the matching steps. Zero matches and two or more fail alike, and an empty pipeline
            // fails too.
            return this.pipeline.Steps.Count(s => s.MatchSpecific(h => false, null, null, null, null, null, null, null, _ => true, null, null, null, null)) == 1;
        }
    }
}
