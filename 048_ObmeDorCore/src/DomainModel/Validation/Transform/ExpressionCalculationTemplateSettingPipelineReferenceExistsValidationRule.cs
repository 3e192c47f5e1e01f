/*
 * Error-severity rule that passes when the given pipeline reference reports itself valid. The
 * reference's name fills the message so the bad reference can be named.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class ExpressionCalculationTemplateSettingPipelineReferenceExistsValidationRule : IValidationRule
    {
        private readonly IPipelineReference pipelineReference;
        
        public ExpressionCalculationTemplateSettingPipelineReferenceExistsValidationRule(IPipelineReference pipelineReference, IValidationContext validationContext)
        {
            this.pipelineReference = pipelineReference;
            ValidationContext = validationContext;
        }
        public Enum Code => ValidationCode.ExpressionCalculationTemplateSettingPipelineReferenceIsInvalid;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Validation.Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(pipelineReference.Name);
        /// <summary>
        /// The verdict comes straight from the reference's own IsValid flag; this rule adds no
        /// checks of its own.
        /// </summary>
        public Boolean? Validate() => pipelineReference.IsValid;
    }
}
