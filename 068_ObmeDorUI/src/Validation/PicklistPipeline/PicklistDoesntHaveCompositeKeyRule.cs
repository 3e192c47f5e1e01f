/*
 * Error rule that passes only while the pipeline state holds at most one key. Zero or one key
 * returns true; two or more keys, a composite key, return false. The only message argument is the
 * pipeline's display name.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    public class PicklistDoesntHaveCompositeKeyRule : IValidationRule
    {
        private readonly ValidationContext _validationContext;
        private readonly IPipeline _pipeline;

        public PicklistDoesntHaveCompositeKeyRule(ValidationContext validationContext, IPipeline pipeline)
        {
            _validationContext = validationContext;
            _pipeline = pipeline;
        }

        public System.Enum Code => ValidationCode.PicklistHasCompositeKey;

        public IValidationContext ValidationContext => _validationContext;

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value);

        public bool? Validate()
        {
            return _pipeline.State.Keys.Count <= 1;
        }
    }
}
