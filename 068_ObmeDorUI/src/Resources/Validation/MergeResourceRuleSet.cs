/*
 * Builds the validation rules for one merge resource from its IMergeState data and the injected
 * resolver and column providers. Rules is a lazy iterator: each enumeration creates one
 * ValidationContext that every rule it yields shares, and reads the merge data only as it goes.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Merge;

namespace ObmeDor.UI.Resources.Validation
{
    public class MergeResourceRuleSet : IMergeResourceRuleSet
    {
        private readonly MergeResource m_MergeResource;
        private readonly IModelPipelineReferenceResolver m_ModelPipelineReferenceResolver;
        private readonly MergeMissingColumnsProvider m_MergeMissingColumnsProvider;
        private readonly IMergeKeyColumnsProvider m_MergeKeyColumnsProvider;

        public MergeResourceRuleSet(MergeResource merge, IModelPipelineReferenceResolver modelPipelineReferenceResolver, MergeMissingColumnsProvider mergeMissingColumnsProvider, IMergeKeyColumnsProvider mergeKeyColumnsProvider)
        {
            m_MergeResource = merge;
            m_ModelPipelineReferenceResolver = modelPipelineReferenceResolver;
            m_MergeMissingColumnsProvider = mergeMissingColumnsProvider;
            m_MergeKeyColumnsProvider = mergeKeyColumnsProvider;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                var validationContext = new ValidationContext();

                // Merge-target checks come first, in this order: the pipeline exists, the match
                // columns exist, the target has keys, and the keys match. The last two receive the
                // whole merge data rather than only the target.
                yield return new MergePipelineExistsValidationRule(validationContext,
                    m_MergeResource.Data.MergeTarget,
                    m_ModelPipelineReferenceResolver);
                yield return new MergeColumnsExistValidationRule(validationContext, m_ModelPipelineReferenceResolver,
                    m_MergeMissingColumnsProvider, m_MergeResource.Data.MergeTarget,
                    m_MergeResource.Data.MatchColumns);
                yield return new MergeTargetHasKeysValidationRule(validationContext,
                    m_ModelPipelineReferenceResolver, m_MergeKeyColumnsProvider, m_MergeResource.Data);
                yield return new MergeKeysMatchValidationRule(validationContext, m_ModelPipelineReferenceResolver,
                    m_MergeKeyColumnsProvider, m_MergeResource.Data);

                // Each additional pipeline gets an existence check and a check on the values of
                // its MatchColumnMappings, so two additional pipelines give 4 + 2 × 2 = 8 rules
                // and none gives only the four target rules.
                foreach (var additionalPipeline in m_MergeResource.Data.AdditionalPipelines)
                {
                    yield return new MergePipelineExistsValidationRule(validationContext,
                        additionalPipeline.Pipeline, m_ModelPipelineReferenceResolver);
                    yield return new MergeColumnsExistValidationRule(validationContext, m_ModelPipelineReferenceResolver,
                        m_MergeMissingColumnsProvider, additionalPipeline.Pipeline,
                        additionalPipeline.MatchColumnMappings.Values);
                }
            }
        }
    }
}
