/*
 * Reports an error when the hydrated union settings have no union pipeline reference: Validate
 * returns true only when UnionPipelineReference is set.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class EmptyUnionPipelineValidationRule : IValidationRule
    {
        private readonly IHydratedUnionSettings _unionSettings;

        public EmptyUnionPipelineValidationRule(IValidationContext validationContext, IHydratedUnionSettings unionSettings)
        {
            _unionSettings = unionSettings;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.UnionEmptyUnionPipeline;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// An empty argument list is built on each read, so nothing from the step or the settings
        /// is passed into the message.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            return (_unionSettings.UnionPipelineReference != null);
        }
    }
}
