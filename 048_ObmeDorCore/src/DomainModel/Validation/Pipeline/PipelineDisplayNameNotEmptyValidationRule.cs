/*
 * Applies the name-not-empty check to a pipeline's default-culture display name and reports the
 * EmptyPipelineDisplayName code.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    internal class PipelineDisplayNameNotEmptyValidationRule : NameNotEmptyValidationRule
    {
        public PipelineDisplayNameNotEmptyValidationRule(IValidationContext validationContext)
            : base(validationContext)
        {
        }

        public override System.Enum Code =>
            ValidationCode.EmptyPipelineDisplayName;

        /// <summary>
        /// Reads through the context's Pipeline, so the context must have one set.
        /// </summary>
        protected override string DisplayName => ValidationContext.Pipeline.Name.Display.DefaultCultureValue;
    }
}
