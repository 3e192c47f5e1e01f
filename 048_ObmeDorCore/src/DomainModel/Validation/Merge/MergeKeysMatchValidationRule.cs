using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Merge
{
    /// <summary>
    /// Error when any additional pipeline's merge keys differ from the merge target's keys.
    /// Union-all merges and targets without keys give no result.
    /// </summary>
    public class MergeKeysMatchValidationRule : IValidationRule
    {
        private readonly IModelPipelineReferenceResolver _modelPipelineReferenceResolver;
        private readonly IMergeKeyColumnsProvider _mergeKeyColumnsProvider;
        private readonly IMergeState _merge;
        private List<(IModelState, IPipelineState)> _keyMismatch;

        public MergeKeysMatchValidationRule(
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
        public Enum Code => ValidationCode.MergeKeysDoNotMatch;
        public Severity Severity => Severity.Error;

        /// <summary>
        /// Lists each mismatched pipeline as "pipeline (model)". This is only valid after Validate
        /// has returned false.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(new[]
            {
                _keyMismatch
                    .Select(k => $"{k.Item2.Name.Display.DefaultCultureValue} ({k.Item1.Name.Display.DefaultCultureValue})")
                    .Join(ValidationCodeText.Identifier_Delimiter)
            });

        /// <summary>
        /// Null means the rule does not apply, true means pass, false means fail.
        /// </summary>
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

            return ValidateKeysMatch().OrNullable();
        }

        private Maybe<bool> ValidateKeysMatch()
        {
            var mergeTargetKeys = _modelPipelineReferenceResolver
                .ResolveReference(_merge.MergeTarget)
                .SelectMany(mt => _mergeKeyColumnsProvider.KeyColumns(mt.Item2, mt.Item3)).ToList();

            // Returning None gives a null result from Validate, so an unresolved target or a
            // target without keys never reports a key mismatch.
            if (!mergeTargetKeys.Any()) return Maybe.None<bool>(); // Target has no keys, but this is handled by other validation.

            return ValidateAdditionalPipelineKeysMatch(mergeTargetKeys);
        }

        private bool ValidateAdditionalPipelineKeysMatch(IReadOnlyCollection<IColumn> mergeTargetKeys)
        {
            var mergeStatuses = _merge.AdditionalPipelines
                .SelectMany(additionalPipeline => _modelPipelineReferenceResolver.ResolveReference(additionalPipeline.Pipeline),
                    (additionalPipeline, resolvedPipeline) => (additionalPipeline, resolvedPipeline))
                .Select(a => (additionalPipeline: a, additionalPipelineKeys: _mergeKeyColumnsProvider.KeyColumns(a.resolvedPipeline.Item2, a.resolvedPipeline.Item3)))
                .Select(a => (keysMatch: KeysMatch(mergeTargetKeys, a.additionalPipelineKeys), a.additionalPipeline.resolvedPipeline));

            // Only pipelines whose reference resolves are compared; a pipeline that does not
            // resolve is neither a match nor a mismatch here. This list is what MessageArguments
            // reports, so Validate must run before the message is read.
            _keyMismatch = mergeStatuses.Where(s => s.keysMatch == false).Select(p => (p.resolvedPipeline.Item1, p.resolvedPipeline.Item2)).ToList();
            
            return _keyMismatch.None();
        }

        /// <summary>
        /// Compares keys as sets of (display name, type friendly name) pairs, so order and
        /// duplicates are ignored. For example, {Id:int, Date:date} matches {Date:date, Id:int},
        /// but not {Id:long, Date:date}.
        /// </summary>
        private static bool KeysMatch(IEnumerable<IColumn> a, IEnumerable<IColumn> b)
        {
            var columnDefStringA = SetModule.OfSeq(a.Select(aa => (aa.Name.Display, aa.DataType.FriendlyName)));
            var columnDefStringB = SetModule.OfSeq(b.Select(bb => (bb.Name.Display, bb.DataType.FriendlyName)));

            return columnDefStringA.Equals(columnDefStringB);
        }
    }
}
