/*
 * Warns when a union mapping pairs a warehouse modified-time column wrongly, but only for
 * pipelines that require incremental timestamp columns. After the base class confirms that the
 * mapped columns exist, ValidateMapping dispatches on the mapping's shape. A one-sided mapping
 * fails if its single column is a modified-time column. A both-side mapping fails if only one of
 * its two columns is a modified-time column. A both-side mapping with no such column on either
 * side gives null instead of a pass.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Validation rule for union mapping data type.
    /// </summary>
    internal class UnionMappingWarehouseTimestampColumnsValidationRule : UnionMappingValidationRule
    {
        private readonly IIncrementalTimestampColumnsRequired _incrementalTimestampColumnsRequired;
        /// <summary>
        /// Initialises a new instance of the <see cref="UnionMappingWarehouseTimestampColumnsValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="settings">Step Settings</param>
        /// <param name="mapping">Union Mapping</param>
        /// <param name="incrementalTimestampColumnsRequired">Incremental Timestamp Columns Required</param>
        public UnionMappingWarehouseTimestampColumnsValidationRule(IValidationContext validationContext,
            IHydratedUnionSettings settings, IUnionMapping mapping, IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired) : base(validationContext, settings, mapping)
        {
            _incrementalTimestampColumnsRequired = incrementalTimestampColumnsRequired;
        }

        /// <inheritdoc/>
        public override Enum Code
        {
            get { return ValidationCode.UnionMappingWarehouseTimestampColumnsNotMapped; }
        }

        /// <inheritdoc/>
        public override Severity Severity
        {
            get { return Severity.Warning; }
        }

        /// <inheritdoc/>
        public override IStringFormatArguments MessageArguments
        {
            get
            {
                // The message argument is a fixed column name and is not read from the mapping.
                return new StringFormatArguments("Pelvazo_Timestamp");
            }
        }

        /// <inheritdoc/>
        protected override bool? ValidateMapping()
        {
            // When the pipeline does not need timestamp columns, the rule is indeterminate rather
            // than passing.
            if(!_incrementalTimestampColumnsRequired.TimestampColumnRequired(ValidationContext.Pipeline))
            {
                return null;
            }

            // Match calls the typed overload below that matches the mapping's runtime kind.
            return Mapping.Match(
                    ValidateMapping,
                    ValidateMapping,
                    ValidateMapping);
        }

        private bool? ValidateMapping(IHostSideOnlyUnionMapping unionMapping)
        {
            // The input column is not null here because the base class's intact check runs first.
            return !unionMapping.GetInputColumn(StepInputSchema).IsWarehouseModifiedTimeColumn();
        }

        private bool? ValidateMapping(IBothSideUnionMapping unionMapping)
        {
            var inColumn = unionMapping.GetInputColumn(StepInputSchema);
            var unionColumn = unionMapping.GetUnionColumn(UnionPipelineSchema);

            // When neither side is a modified-time column there is nothing to judge, so the result
            // is null.
            if (!inColumn.IsWarehouseModifiedTimeColumn() && !unionColumn.IsWarehouseModifiedTimeColumn())
            {
                return null;
            }

            // This passes only when both sides are modified-time columns. For example, a
            // modified-time input column mapped to an ordinary union column fails.
            return inColumn.IsWarehouseModifiedTimeColumn() && unionColumn.IsWarehouseModifiedTimeColumn();
        }

        private bool? ValidateMapping(IUnionSideOnlyUnionMapping unionMapping)
        {
            return !unionMapping.GetUnionColumn(UnionPipelineSchema).IsWarehouseModifiedTimeColumn();
        }
    }
}
