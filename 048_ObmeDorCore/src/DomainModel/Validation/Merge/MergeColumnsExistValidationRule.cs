/*
 * Validation rule that raises an error when a resolved pipeline's output lacks some of a given set
 * of required columns. Validate resolves the model and pipeline reference, then asks the
 * missing-columns provider which required names are absent and stores them in a field.
 * MessageArguments reads that stored list, so it only has content after Validate has resolved the
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Merge
{
    public class MergeColumnsExistValidationRule : IValidationRule
    {
        private readonly IModelPipelineReferenceResolver _referenceResolver;
        private readonly IMergeMissingColumnsProvider _missingColumnsProvider;
        private readonly IModelPipelineReferenceState _mergePipelineReference;
        private readonly IEnumerable<(ColumnId ColumnId, DisplayName ColumnName)> _requiredColumns;
        /// <summary>
        /// Set by CheckMissingColumns and stays null until Validate resolves the reference.
        /// </summary>
        private List<DisplayName> _missingColumns;

        public MergeColumnsExistValidationRule(
            IValidationContext validationContext,
            IModelPipelineReferenceResolver referenceResolver,
            IMergeMissingColumnsProvider missingColumnsProvider,
            IModelPipelineReferenceState mergePipelineReference,
            IEnumerable<(ColumnId ColumnId, DisplayName ColumnName)> requiredColumns)
        {
            _referenceResolver = referenceResolver;
            _missingColumnsProvider = missingColumnsProvider;
            _mergePipelineReference = mergePipelineReference;
            _requiredColumns = requiredColumns;

            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Enum Code => ValidationCode.MergePipelineColumnsMissing;
        public Severity Severity => Severity.Error;

        /// <summary>
        /// The arguments are the pipeline name, the model name, then the missing column names
        /// joined with the shared delimiter.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(new[]
            {
                _mergePipelineReference.PipelineReference.Name,
                _mergePipelineReference.ModelReference.Name,
                _missingColumns.Select(c => c.Value).Join(ValidationCodeText.Identifier_Delimiter)
            });

        /// <summary>
        /// An unresolved reference gives null, meaning no result. A resolved reference gives true
        /// only when no required column is missing.
        /// </summary>
        public bool? Validate()
        {
            return _referenceResolver.ResolveReference(_mergePipelineReference).Select(resolved => CheckMissingColumns(resolved.PipelineState, resolved.StepTemplateHydrator)).OrNullable();
        }

        private bool CheckMissingColumns(IPipelineState pipeline, ICommonOutputStepTemplateReferenceHydrater hydrater)
        {
            // ToList evaluates the provider's lazy result once, so the return value and the later
            // message use the same names. For example, with required columns A, B and C and a
            // schema holding only A, the list is [B, C] and the rule fails.
            _missingColumns = _missingColumnsProvider.MissingColumns(pipeline, _requiredColumns, hydrater).ToList();

            return _missingColumns.None();
        }
    }
}
