/*
 * Warning rule that compares the member count of this pipeline's stored picklist with the
 * configured maximum member count. The picklist is fetched by pipeline id and model resource id,
 * and the maximum is also shown in the message.
 */
using GarmeFen.Core.Persistence;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    public class PicklistPipelineMaxMembersRule : IValidationRule
    {
        private readonly ValidationContext _validationContext;
        private readonly IPipeline _pipeline;
        private readonly IPicklistRepository _picklistRepository;
        private readonly MaximumPicklistMemberCount _maximumPicklistMemberCount;
        private readonly IModelResourceBase _modelResource;

        public PicklistPipelineMaxMembersRule(ValidationContext validationContext, IPipeline pipeline, IPicklistRepository picklistRepository, MaximumPicklistMemberCount maximumPicklistMemberCount, IModelResourceBase modelResource)
        {
            _validationContext = validationContext;
            _pipeline = pipeline;
            _picklistRepository = picklistRepository;
            _maximumPicklistMemberCount = maximumPicklistMemberCount;
            _modelResource = modelResource;
        }

        public System.Enum Code => ValidationCode.PicklistPipelineMaxMembersIssue;

        public IValidationContext ValidationContext => _validationContext;

        public Severity Severity => Severity.Warning;

        /// <summary>
        /// The maximum is turned into text so that the message can show the limit next to the
        /// pipeline name.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value, _maximumPicklistMemberCount.Value.ToString());

        public bool? Validate()
        {
            var picklist = _picklistRepository.GetPicklist(_pipeline.Id, _modelResource.Id);
            var picklistCount = picklist?.Members.Count;
            var maximumMemberCount = _maximumPicklistMemberCount.Value;
            // Passes unless the count equals the maximum exactly. With a maximum of 500, 499
            // members give true and 500 give false. A missing picklist makes the count null, and
            // null compared with an int is never equal, so that case also gives true.
            return picklistCount != maximumMemberCount;
        }
    }
}
