/*
 * Warning-level rule checking that a configured picklist caption column can be resolved against
 * the pipeline's schema.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.EnumPipeline
{
    internal class EnumCaptionKeyIsResolvableRule : IValidationRule
    {
        private readonly IPipeline _pipeline;

        public EnumCaptionKeyIsResolvableRule(IValidationContext validationContext, IPipeline pipeline)
        {
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.EnumCaptionKeyIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments
        {
			get
			{
				return new StringFormatArguments(_pipeline.PicklistConfiguration.CaptionColumn?.Name ?? string.Empty, _pipeline.Name.Display.Value);
			}        
		}

		public bool? Validate()
        {
            // Passes when picklists are off or no caption column is set, because the primary key
            // is then used instead. It fails only when a caption reference exists and Resolve
            // returns null.
            return !_pipeline.PicklistConfiguration.Enabled ||
                   _pipeline.PicklistConfiguration.CaptionColumn==null ||
                   _pipeline.PicklistConfiguration.CaptionColumn.Resolve(_pipeline.Schema) != null;
        }
    }
}
