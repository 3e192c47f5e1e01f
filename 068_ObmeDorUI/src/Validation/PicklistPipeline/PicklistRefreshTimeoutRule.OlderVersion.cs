/*
 * Error rule that reads the stored refresh status for this pipeline within the current model
 * resource. It fails while a refresh is in progress or after it has timed out. The configured
 * timeout in seconds appears in the message alongside the pipeline name.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    public class PicklistRefreshTimeoutRule : IValidationRule
    {
        private readonly ValidationContext _validationContext;
        private readonly IPipeline _pipeline;
        private readonly IPicklistRefreshStatusStore _picklistMembersRefreshQueue;
        private readonly IModelResource _modelResource;
        private readonly PicklistRefreshTimeoutSeconds _picklistRefreshTimeoutSeconds;

        public PicklistRefreshTimeoutRule(ValidationContext validationContext, IPipeline pipeline, IPicklistRefreshStatusStore picklistMembersRefreshQueue, IModelResource modelResource, PicklistRefreshTimeoutSeconds picklistRefreshTimeoutSeconds)
        {
            _validationContext = validationContext;
            _pipeline = pipeline;
            _picklistMembersRefreshQueue = picklistMembersRefreshQueue;
            _modelResource = modelResource;
            _picklistRefreshTimeoutSeconds = picklistRefreshTimeoutSeconds;
        }

        public System.Enum Code => ValidationCode.PicklistPipelineRefreshTimeout;

        public IValidationContext ValidationContext => _validationContext;

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The timeout value is turned into text for the message's second argument.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value, _picklistRefreshTimeoutSeconds.Value.ToString());

        public bool? Validate()
        {
            var refreshStatus = GetRefreshStatus();
            // Only Refreshing and TimedOut fail. A null status, when nothing is recorded, passes
            // because a lifted != against an enum value is true for null, and Failed also passes
            // here, leaving it to PicklistRefreshWasSuccessfulRule.
            return refreshStatus != PicklistRefreshStatus.Refreshing && refreshStatus != PicklistRefreshStatus.TimedOut;
        }

        /// <summary>
        /// The status store is keyed by model resource id first and pipeline id second.
        /// </summary>
        private PicklistRefreshStatus? GetRefreshStatus()
        {
            return _picklistMembersRefreshQueue.GetStatus(_modelResource.Id, _pipeline.Id);
        }
    }
}
