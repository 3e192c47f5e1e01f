/*
 * Error rule that passes when the pipeline's analytics hold a primary key column reference and
 * fails when that reference is null. It does not check whether the reference resolves;
 * PicklistValueIsSupportedDataTypeRule does the resolving.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    class PicklistPipelinePrimaryKeyRule : IValidationRule
    {
        private readonly IPipeline _pipeline;

        public PicklistPipelinePrimaryKeyRule(IValidationContext validationContext, IPipeline pipeline)
        {
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.PicklistPipelineNoPrimaryKeyDefined;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value);

        public bool? Validate()
        {
            return _pipeline.Analytics.PrimaryKeyColumnReference != null;
        }
    }
}
