using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Merge
{
    /// <summary>
    /// Error when the merge target resolves but has no key columns. Union-all merges are skipped
    /// because they do not match rows on keys.
    /// </summary>
    public class MergeTargetHasKeysValidationRule : IValidationRule
    {
        private readonly IModelPipelineReferenceResolver _modelPipelineReferenceResolver;
        private readonly IMergeKeyColumnsProvider _mergeKeyColumnsProvider;
        private readonly IMergeState _merge;

        public MergeTargetHasKeysValidationRule(
            IValidationContext validationContext,
            IModelPipelineReferenceResolver modelPipelineReferenceResolver,
            IMergeKeyColumnsProvider mergeKeyColumnsProvider,
            IMergeState merge)
        {
            _modelPipelineReferenceResolver = modelPipelineReferenceResolver;
            _mergeKeyColumnsProvider = mergeKeyColumnsProvider;
            _merge = merge;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Enum Code => ValidationCode.MergeTargetDoesNotHaveKeys;
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(new[]
            {
                _merge.MergeTarget.PipelineReference.Name
            });

        public bool? Validate()
        {
            if (_merge.IsUnionAll())
            {
                // Union all merges don't currently use keys to define matches, and don't have an active UI component to edit keys,
                // so silently ignore any settings and return no validation result.
                return null;
            }
            // Non-union merges require match keys to be set on the target and all additional pipelines.
            // Auto-key merges (ie. match on column name) are flagged as UNDEFINED in the key definition, which should match.
            // Keys should be defined for all non-union-all merges, and should match.

            return HasKeys().OrNullable();
        }

        /// <summary>
        /// None when the target does not resolve, so Validate returns null and leaves that case to
        /// the pipeline-exists rule. Otherwise the result is true only if at least one key column
        /// is present.
        /// </summary>
        private Maybe<bool> HasKeys()
        {
            var resolvedModelReference = _modelPipelineReferenceResolver.ResolveReference(_merge.MergeTarget);
            var hasKeys = resolvedModelReference.Select(resolved => (resolved, hasKeys: _mergeKeyColumnsProvider.KeyColumns(resolved.PipelineState, resolved.StepTemplateHydrator).Any()));
            return hasKeys.Select(a => a.hasKeys);
        }
    }
}
