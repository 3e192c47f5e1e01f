/*
 * Warning-level rule that requires a primary key column reference on pipelines with picklists
 * enabled.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.EnumPipeline
{
    internal class EnumPipelinePrimaryKeyRule : IValidationRule
    {
        private readonly IPipeline _pipeline;

        public EnumPipelinePrimaryKeyRule(IValidationContext validationContext, IPipeline pipeline)
        {
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.EnumPipelinePrimaryKey;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value);

        public bool? Validate()
        {
            // Only checks that the reference is present, not that it resolves; resolving and type
            // checking happen in the value data type rule.
            return !_pipeline.PicklistConfiguration.Enabled || _pipeline.Analytics.PrimaryKeyColumnReference != null;
        }
    }
}
