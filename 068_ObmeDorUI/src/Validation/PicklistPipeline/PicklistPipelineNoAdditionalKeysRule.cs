/*
 * Warning rule that returns the result of None on the pipeline's AdditionalWarehouseKeys. Its only
 * message argument is the pipeline's display name, and it needs no table schema or repository.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    class PicklistPipelineNoAdditionalKeysRule : IValidationRule
    {
        private readonly IPipeline _pipeline;

        public PicklistPipelineNoAdditionalKeysRule(IValidationContext validationContext, IPipeline pipeline)
        {
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.PicklistPipelineAdditionalKeysExist;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value);

        public bool? Validate()
        {
            return _pipeline.AdditionalWarehouseKeys.None();
        }
    }
}
