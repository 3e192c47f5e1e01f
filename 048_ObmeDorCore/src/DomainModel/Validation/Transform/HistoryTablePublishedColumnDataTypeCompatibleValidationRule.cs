/*
 * Errors when a column already published in the warehouse history table has a data type that
 * cannot be assigned to the type the history step now gives that column. Validate looks up the
 * domain column in the step's history schema by output column ID. It then fetches the published
 * table schema, finds the column with the same database name, and compares types after converting
 * the warehouse type to a modeller type. Both columns are cached in fields that MessageArguments
 * reads, so MessageArguments must be called after Validate.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System;
    using System.Linq;
    using System.Threading;

    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
    using ObmeDor.Core.Relational;
    using Pelvazo.Text;
    public class HistoryTablePublishedColumnDataTypeCompatibleValidationRule : IValidationRule
    {
        private readonly IPipeline pipeline;
        private readonly IHistoryStep step;
        private readonly HistoryColumnSettings columnSettings;
        private readonly IPublishedHistoryTableSchemaProvider publishedHistoryTableSchemaProvider;
        /// <summary>
        /// Filled by Validate and null until then.
        /// </summary>
        private IColumn _domainColumn;
        private WarehouseTableColumn _publishedColumn;

        public HistoryTablePublishedColumnDataTypeCompatibleValidationRule(
            IValidationContext validationContext,
            IPipeline pipeline,
            IHistoryStep step,
            HistoryColumnSettings columnSettings,
            IPublishedHistoryTableSchemaProvider publishedHistoryTableSchemaProvider)
        {
            this.pipeline = pipeline;
            this.step = step;
            this.columnSettings = columnSettings;
            this.publishedHistoryTableSchemaProvider = publishedHistoryTableSchemaProvider;
            this.ValidationContext = validationContext;
        }
        
        public Enum Code => ValidationCode.HistoryTablePublishedColumnDataTypeIncompatible;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        
        /// <summary>
        /// Reads the cached columns, so it only has values after a Validate call that returned
        /// non-null.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty
            .Add(this._domainColumn.Name.Display)
            .Add(_publishedColumn.DataType.ToModellerType().FriendlyName);

        public bool? Validate()
        {
            this._domainColumn = GetDomainColumn();
            this._publishedColumn = GetPublishedColumn(this._domainColumn);

            // Null when nothing is published yet or when the published table lacks this column,
            // such as a newly added one.
            if (_publishedColumn == null) { return null; }

            return _publishedColumn.DataType.ToModellerType().IsAssignableTo(this._domainColumn.DataType);
        }

        private WarehouseTableColumn GetPublishedColumn(IColumn domainColumn)
        {
            WarehouseTableSchema publishedHistoryTableSchema = this.publishedHistoryTableSchemaProvider.GetHistoryTable(this.pipeline, step, CancellationToken.None);
            if(publishedHistoryTableSchema == null) { return null; }

            return publishedHistoryTableSchema
                .Columns
                .FirstOrDefault(c => c.Name == domainColumn.Name.Database);
        }

        private IColumn GetDomainColumn() => this.step.GetHistorySchema()[this.columnSettings.OutputColumnId];
    }
}
