/*
 * Error rule that fails when the stored refresh status for this pipeline in the current model
 * resource is Failed. It passes in every other case, including a null status, and also passes when
 * picklists are turned off on the pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    public class PicklistRefreshWasSuccessfulRule : IValidationRule
    {
        private readonly ValidationContext _validationContext;
        private readonly IPipeline _pipeline;
        private readonly IPicklistRefreshStatusStore _picklistMembersRefreshQueue;
        private readonly IModelResource _modelResource;

        public PicklistRefreshWasSuccessfulRule(ValidationContext validationContext, IPipeline pipeline, IPicklistRefreshStatusStore picklistMembersRefreshQueue, IModelResource modelResource)
        {
            _validationContext = validationContext;
            _pipeline = pipeline;
            _picklistMembersRefreshQueue = picklistMembersRefreshQueue;
            _modelResource = modelResource;
        }

        public System.Enum Code => ValidationCode.PicklistPipelineRefreshFailed;

        public IValidationContext ValidationContext => _validationContext;

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value);

        public bool? Validate()
        {
            // A null status or any value other than Failed gives true at once. Because ||
            // short-circuits, Enabled is read only for a Failed status, and that status passes
            // only when Enabled is false.
            return GetRefreshStatus() != PicklistRefreshStatus.Failed || _pipeline.PicklistConfiguration.Enabled == false;
        }

        private PicklistRefreshStatus? GetRefreshStatus()
        {
            return _picklistMembersRefreshQueue.GetStatus(_modelResource.Id, _pipeline.Id);
        }
    }
}
