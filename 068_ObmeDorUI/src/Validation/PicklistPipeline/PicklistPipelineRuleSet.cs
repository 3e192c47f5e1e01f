/*
 * Produces the picklist validation rules for one pipeline. The rules are built on demand by an
 * iterator. The instance is created once per Autofac lifetime scope and holds the repository,
 * model resource, refresh status store and the configured timeout and maximum member count. It
 * hands these shared dependencies to the rules that need them, while the pipeline, validation
 * context and table schema come from each call.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.PicklistPipeline;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using IPicklistRepository = GarmeFen.Core.Persistence.IPicklistRepository;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    [InstancePerLifetimeScope]
    public class PicklistPipelineRuleSet : IPicklistPipelineRuleSet
    {
        private readonly IPicklistRepository _picklistRepository;
        private readonly IModelResource _modelResource;
        private readonly IPicklistRefreshStatusStore _picklistRefreshStatusStore;
        private readonly PicklistRefreshTimeoutSeconds _picklistRefreshTimeoutSeconds;
        private readonly MaximumPicklistMemberCount _maximumPicklistMemberCount;

        public PicklistPipelineRuleSet(
            IPicklistRepository picklistRepository,
            IModelResource modelResource,
            IPicklistRefreshStatusStore picklistRefreshStatusStore,
            PicklistRefreshTimeoutSeconds picklistRefreshTimeoutSeconds,
            MaximumPicklistMemberCount maximumPicklistMemberCount)
        {
            _picklistRepository = picklistRepository;
            _modelResource = modelResource;
            _picklistRefreshStatusStore = picklistRefreshStatusStore;
            _picklistRefreshTimeoutSeconds = picklistRefreshTimeoutSeconds;
            _maximumPicklistMemberCount = maximumPicklistMemberCount;
        }

        /// <summary>
        /// As an iterator, this method runs nothing until enumerated. Each enumeration re-reads
        /// Enabled and creates fresh rule instances, so enumerating twice builds two sets.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            // A pipeline with picklists disabled yields an empty sequence, so none of the picklist
            // checks run for it.
            if (!pipeline.PicklistConfiguration.Enabled)
            {
                yield break;
            }

            // Ten rules follow in this fixed order. Only the caption and value rules receive
            // pipelineSchema; the members, maximum and refresh rules query stores outside the
            // pipeline.
            yield return new PicklistPipelinePrimaryKeyRule(validationContext, pipeline);
            yield return new PicklistPipelineNoAdditionalKeysRule(validationContext, pipeline);
            yield return new PicklistCaptionKeyIsResolvableRule(validationContext, pipeline, pipelineSchema);
            yield return new PicklistValueIsSupportedDataTypeRule(validationContext, pipeline, pipelineSchema);
            yield return new PicklistCaptionIsStringDataTypeRule(validationContext, pipeline, pipelineSchema);
            // The same model resource goes to the maximum rule below as IModelResourceBase, which
            // IModelResource must extend for that call to compile.
            yield return new PicklistPipelineHasMembersRule(validationContext, pipeline, _picklistRepository, _modelResource);
            yield return new PicklistPipelineMaxMembersRule(validationContext, pipeline, _picklistRepository, _maximumPicklistMemberCount, _modelResource);
            yield return new PicklistRefreshTimeoutRule(validationContext, pipeline, _picklistRefreshStatusStore, _modelResource, _picklistRefreshTimeoutSeconds);
            yield return new PicklistRefreshWasSuccessfulRule(validationContext, pipeline, _picklistRefreshStatusStore, _modelResource);
            yield return new PicklistDoesntHaveCompositeKeyRule(validationContext, pipeline);
        }
    }
}
