/*
 * Errors when the key columns of the already published history table differ from the keys the
 * current pipeline would generate. Validate fetches the published schema, generates a warehouse
 * schema from the pipeline, the step and the model's process options, and asks the comparer for
 * added and removed key columns. MessageArguments lists the published key names and reads the
 * schema cached by Validate. It must therefore follow a Validate call that found a published
 * table.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.Relational;
    using Pelvazo.Text;
    public class HistoryTablePublishedKeysUnchangedValidationRule : IValidationRule
    {
        private readonly IPipeline pipeline;
        private readonly IHistoryStep step;
        private readonly IPublishedHistoryTableSchemaProvider publishedHistoryTableSchemaProvider;
        private readonly IHistoryTableSchemaGenerator historyTableSchemaGenerator;
        private readonly IWarehouseTableSchemaComparer tableSchemaComparer;
        /// <summary>
        /// Set by Validate; null when no table is published.
        /// </summary>
        private WarehouseTableSchema _publishedTableSchema;

        public HistoryTablePublishedKeysUnchangedValidationRule(
            IValidationContext validationContext, 
            IPipeline pipeline, 
            IHistoryStep step, 
            IPublishedHistoryTableSchemaProvider publishedHistoryTableSchemaProvider,
            IHistoryTableSchemaGenerator historyTableSchemaGenerator,
            IWarehouseTableSchemaComparer tableSchemaComparer)
        {
            this.pipeline = pipeline;
            this.step = step;
            this.publishedHistoryTableSchemaProvider = publishedHistoryTableSchemaProvider;
            this.historyTableSchemaGenerator = historyTableSchemaGenerator;
            this.tableSchemaComparer = tableSchemaComparer;
            this.ValidationContext = validationContext;
        }
        
        public Enum Code => ValidationCode.HistoryTablePublishedKeysChanged;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        
        /// <summary>
        /// Quotes and joins the published key names; for keys Id and ValidFrom this gives "Id",
        /// "ValidFrom".
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(this._publishedTableSchema.KeyColumns().Select(c => c.Name.SurroundWith("\"")).Join(", "));

        public bool? Validate()
        {
            this._publishedTableSchema = GetPublishedTableSchema();
            // When nothing is published yet, nothing can have changed.
            if (_publishedTableSchema == null) { return null; }

            WarehouseTableSchema generatedHistorySchema = this.historyTableSchemaGenerator.GenerateWarehouseSchema(this.pipeline, this.step, this.ValidationContext.Model.ModelProcessOptions);

            var keyColumns = this._publishedTableSchema.KeyColumns();
            var generatedKeyColumns = generatedHistorySchema.KeyColumns();

            // Both calls take the generated keys first and the published keys second. Since only
            // an empty union counts, the outcome does not depend on which side is called added.
            // Example: published {Id} and generated {Id, Region} leave Region in one list, so the
            // result is false.
            IEnumerable<WarehouseTableColumn> addedColumns = this.tableSchemaComparer.GetAddedColumns(generatedKeyColumns, keyColumns); 
            IEnumerable<WarehouseTableColumn> removedColumns = this.tableSchemaComparer.GetRemovedColumns(generatedKeyColumns, keyColumns);

            return !addedColumns.Concat(removedColumns).Any();
        }

        private WarehouseTableSchema GetPublishedTableSchema() => this.publishedHistoryTableSchemaProvider.GetHistoryTable(this.pipeline, this.step, CancellationToken.None);
    }
}
