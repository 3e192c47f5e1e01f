/*
 * Error rule that finds the picklist whose source is this pipeline among the current model
 * resource's picklists, and checks that it has members.
 */
using System.Linq;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    public class PicklistPipelineHasMembersRule : IValidationRule
    {
        private readonly ValidationContext _validationContext;
        private readonly IPipeline _pipeline;
        private readonly IPicklistRepository _picklistRepository;
        private readonly IModelResource _modelResource;

        public PicklistPipelineHasMembersRule(ValidationContext validationContext, IPipeline pipeline, IPicklistRepository picklistRepository, IModelResource modelResource)
        {
            _validationContext = validationContext;
            _pipeline = pipeline;
            _picklistRepository = picklistRepository;
            _modelResource = modelResource;
        }

        public System.Enum Code => ValidationCode.PicklistPipelineHasNoMembers;

        public IValidationContext ValidationContext => _validationContext;

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipeline.Name.Display.Value);


        public bool? Validate()
        {
            // Every picklist for the model resource is fetched, then narrowed to the one whose
            // SourcePipelineId equals this pipeline's Id using SingleOrDefaultIfMore.
            var picklist = _picklistRepository.GetPicklists(_modelResource.Id).SingleOrDefaultIfMore(p => p.SourcePipelineId == _pipeline.Id);
            // With no matching picklist the result is null, not false. An empty member list gives
            // false, and one or more members give true.
            return picklist?.Members.Any();
        }
    }
}
