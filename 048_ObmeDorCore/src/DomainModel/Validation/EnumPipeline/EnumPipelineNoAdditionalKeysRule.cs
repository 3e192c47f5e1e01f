/*
 * Warning-level rule: a pipeline with picklists enabled should have no additional warehouse keys.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.EnumPipeline
{
    internal class EnumPipelineNoAdditionalKeysRule : IValidationRule
    {
        private readonly IPipeline _pipeline;

        public EnumPipelineNoAdditionalKeysRule(IValidationContext validationContext, IPipeline pipeline)
        {
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.EnumPipelineNoAdditionalKeys;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value);

        public bool? Validate()
        {
            // A disabled picklist passes before the keys are read. Otherwise Any() on an empty
            // collection is false, so a pipeline with no extra keys passes.
            return !_pipeline.PicklistConfiguration.Enabled ||
                   !_pipeline.AdditionalWarehouseKeys.Any();
        }
    }
}
