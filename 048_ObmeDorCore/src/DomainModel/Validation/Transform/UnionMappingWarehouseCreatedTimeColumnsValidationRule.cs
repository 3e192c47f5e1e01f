/*
 * Warns when a union mapping pairs the warehouse created-time column unevenly, but only for
 * pipelines whose incremental load needs that column. Each mapping kind is handled separately:
 * both-sided, host-side-only or union-side-only. Each check returns null when the mapping does not
 * involve the created-time column. It returns true when the mapping is consistent and false when
 * it is not.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnionMappingWarehouseCreatedTimeColumnsValidationRule : UnionMappingValidationRule
    {
        private readonly IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired;

        public UnionMappingWarehouseCreatedTimeColumnsValidationRule(IValidationContext validationContext, IHydratedUnionSettings settings, IUnionMapping mapping, IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired)
            : base(validationContext, settings, mapping)
        {
            this.incrementalTimestampColumnsRequired = incrementalTimestampColumnsRequired;
        }

        public override Enum Code => ValidationCode.UnionMappingWarehouseCreatedTimeColumnsNotMapped;

        public override Severity Severity => Severity.Warning;

        /// <summary>
        /// The message argument is a fixed column name and does not depend on the mapping being
        /// checked.
        /// </summary>
        public override IStringFormatArguments? MessageArguments => new StringFormatArguments("Pelvazo_CreatedTime");

        protected override bool? ValidateMapping()
        {
            // If the pipeline does not need the created-time column, no mapping kind is checked
            // and null is returned.
            if (!incrementalTimestampColumnsRequired.CreatedTimeColumnRequired(ValidationContext.Pipeline))
                return null;

            return Mapping.Match(
                bothSideUnionMapping =>
                    ValidateMapping(bothSideUnionMapping),
                hostSideOnlyUnionMapping =>
                    ValidateMapping(hostSideOnlyUnionMapping),
                unionSideOnlyUnionMapping =>
                    ValidateMapping(unionSideOnlyUnionMapping));
        }

        /// <summary>
        /// Null if neither side is the created-time column. True if both are. False if only one is,
        /// e.g. the created-time input column mapped to an ordinary union column.
        /// </summary>
        private bool? ValidateMapping(IBothSideUnionMapping unionMapping)
        {
            var stepInputColumn = unionMapping.GetInputColumn(StepInputSchema);
            var unionColumn = unionMapping.GetUnionColumn(UnionPipelineSchema);

            var eitherMappedColumnWarehouseCreatedTime =
                stepInputColumn.IsWarehouseCreatedTimeColumn() ||
                unionColumn.IsWarehouseCreatedTimeColumn();
            if (!eitherMappedColumnWarehouseCreatedTime)
                return null;

            return stepInputColumn.IsWarehouseCreatedTimeColumn()
                && unionColumn.IsWarehouseCreatedTimeColumn();
        }

        /// <summary>
        /// With no union-side column, the created-time input column is left unmapped and fails; any
        /// other input column passes.
        /// </summary>
        private bool? ValidateMapping(IHostSideOnlyUnionMapping unionMapping)
        {
            var stepInputColumn = unionMapping.GetInputColumn(StepInputSchema);
            return !stepInputColumn.IsWarehouseCreatedTimeColumn();
        }

        /// <summary>
        /// The mirror case: a created-time union column with no input column fails; any other union
        /// column passes.
        /// </summary>
        private bool? ValidateMapping(IUnionSideOnlyUnionMapping unionMapping)
        {
            var unionColumn = unionMapping.GetUnionColumn(UnionPipelineSchema);
            return !unionColumn.IsWarehouseCreatedTimeColumn();
        }
    }

}
