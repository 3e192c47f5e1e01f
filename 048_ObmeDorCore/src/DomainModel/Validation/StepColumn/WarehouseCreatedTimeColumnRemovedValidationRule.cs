/*
 * Warning rule for the warehouse created-time column. It applies only when the context column is
 * that column and the pipeline requires timestamp columns. If either the default or the quick
 * incremental load type is Add, it passes only while the step schema still has a created-time
 * column; otherwise it passes.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class WarehouseCreatedTimeColumnRemovedValidationRule : IValidationRule
    {
        private IPipelineTableSchema stepSchema;
        private IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration;
        private IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired;

        public WarehouseCreatedTimeColumnRemovedValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema stepSchema,
            IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration,
            IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired)
        {
            this.stepSchema = stepSchema;
            this.derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
            this.incrementalTimestampColumnsRequired = incrementalTimestampColumnsRequired;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.WarehouseCreatedTimeColumnRemoved;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        /// <summary>
        /// The message argument is a fixed literal and does not depend on the column.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments("Pelvazo_CreatedTime");

        public bool? Validate()
        {
            // Returns null for every other column, so only the created-time column gets a verdict
            // from this rule.
            if (!ColumnIsTimestampColumn())
            {
                return null;
            }

            if (!incrementalTimestampColumnsRequired.TimestampColumnRequired(ValidationContext.Pipeline))
            {
                return null;
            }

            // For example, Default = Add with any Quick type leads to the schema check. If neither
            // type is Add, the rule passes even when the column is gone.
            if (NeedTimestampColumn(derivedIncrementalLoadTypeConfiguration.Get(ValidationContext.Pipeline)))
            {
                return stepSchema.Columns.Any(column => column.IsWarehouseCreatedTimeColumn());
            }

            return true;
        }

        /// <summary>
        /// True when either of the two configured load types is Add.
        /// </summary>
        private static bool NeedTimestampColumn(IncrementalLoadTypeConfiguration config)
        {
            return config.DefaultIncrementalType == IncrementalLoadType.Add ||
                   config.QuickIncrementalType == IncrementalLoadType.Add;
        }

        private bool ColumnIsTimestampColumn()
        {
            return ValidationContext.Column.IsWarehouseCreatedTimeColumn();
        }
    }
}
