/*
 * Warns when a step's aggregation output column is the warehouse created-time column but is not
 * aggregated with Min. Validate looks up the output column in the step schema by its id. If the
 * column is missing, or the warehouse incremental-load schema does not classify it as
 * created-time, the rule gives no verdict. Otherwise it passes only for Min.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class AggregationForWarehouseCreatedTimeIsMinValidationRule : IValidationRule
    {
        private readonly AggregationColumnSettings settings;
        private readonly IPipelineTableSchema stepSchema;

        public AggregationForWarehouseCreatedTimeIsMinValidationRule(IValidationContext validationContext, AggregationColumnSettings settings, IPipelineTableSchema stepSchema)
        {
            this.settings = settings;
            this.stepSchema = stepSchema;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AggregationForWarehouseCreatedTimeIsMin;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments("Pelvazo_CreatedTime");

        public bool? Validate()
        {
            Relational.IColumn? column = this.stepSchema[this.settings.OutputColumnId];
            if (column is null || !WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(column))
            {
                // Returns null rather than false, so an unrelated or missing column is kept apart
                // from a failing check.
                return null;
            }

            return this.settings.ColumnAggregationType == ColumnAggregationType.Min;
        }
    }
}
