/*
 * Warning rule that checks the configured caption column reference can be found in the supplied
 * table schema. A pipeline without a caption column passes. The message names the column from the
 * reference itself, because the failing case has no resolved column to take a display name from.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    /// <summary>
    /// Warns if the caption column specified in the Pipeline is unable to be resolved.
    /// </summary>
    class PicklistCaptionKeyIsResolvableRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        private readonly IPipelineTableSchema _pipelineSchema;

        public PicklistCaptionKeyIsResolvableRule(IValidationContext validationContext, IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            _pipeline = pipeline;
            _pipelineSchema = pipelineSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.PicklistCaptionIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments
        {
            get
            {
                // The name is read from the reference, not from a resolved column, since this rule
                // exists for references that do not resolve. A missing reference gives an empty
                // string.
                var captionName = _pipeline.PicklistConfiguration.CaptionColumn?.Name;
                return new StringFormatArguments(
                    captionName != null ? (string)captionName : string.Empty,
                    _pipeline.Name.Display.Value);
            }
        }

        public bool? Validate()
        {
            // True when no caption column is set or when it resolves; false only when a set
            // reference resolves to null.
            return _pipeline.PicklistConfiguration.CaptionColumn == null || _pipeline.PicklistConfiguration.CaptionColumn.Resolve(_pipelineSchema) != null;
        }
    }
}
