/*
 * Warning rule for the warehouse modified-time column. It gives no verdict unless the context
 * column is that column and the pipeline requires timestamp columns, and then it passes when the
 * step schema has any modified-time column. Unlike the created-time rule, it has no
 * incremental-type condition.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class WarehouseTimestampColumnRemovedValidationRule : IValidationRule
    {
        private IPipelineTableSchema stepSchema;
        private IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired;

        public WarehouseTimestampColumnRemovedValidationRule(IValidationContext validationContext, IPipelineTableSchema stepSchema, IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired)
        {
            this.stepSchema = stepSchema;
            this.incrementalTimestampColumnsRequired = incrementalTimestampColumnsRequired;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.WarehouseTimestampColumnRemoved;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        /// <summary>
        /// The message argument is a fixed literal and does not depend on the column.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments("Pelvazo_Timestamp");

        public bool? Validate()
        {
            // Returns null for every other column, so only the modified-time column gets a verdict
            // here.
            if (!ColumnIsTimestampColumn())
            {
                return null;
            }

            if (!incrementalTimestampColumnsRequired.TimestampColumnRequired(ValidationContext.Pipeline))
            {
                return null;
            }

            // Any column in the step schema that is a modified-time column satisfies the check,
            // not only the context column.
            return stepSchema.Columns.Any(column => column.IsWarehouseModifiedTimeColumn());
        }

        private bool ColumnIsTimestampColumn()
        {
            return ValidationContext.Column.IsWarehouseModifiedTimeColumn();
        }
    }
}
