/*
 * Loader that reads from a SQL statement run against the warehouse, with the statement's tokens
 * resolved into pipeline references through the injected factory. The state holds the raw
 * statement, tokens, incremental types, validation message and stored schema; the tokenized
 * statement is rebuilt on each access. Setting QuerySchema converts the relational columns, stores
 * them as the source schema and records a summary of the statement and token ids.
 * IsSourceSchemaFresh compares that record with one built from the current statement. The staging
 * schema is the source schema unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromWarehouseQueryLoader : Loader, IFromWarehouseQueryLoader
    {
        private readonly IFromWarehouseQueryLoaderState warehouseQueryLoaderState;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;

        public FromWarehouseQueryLoader(IFromWarehouseQueryLoaderState state, IPipelineReferenceFactory pipelineReferenceFactory) : base(state)
        {
            warehouseQueryLoaderState = state;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public string ValidationMessage
        {
            get => warehouseQueryLoaderState.ValidationMessage;
            set => warehouseQueryLoaderState.ValidationMessage = value;
        }

        /// <summary>
        /// A new statement and reference array are built on every read, so PipelineReferences and
        /// the summary builder each repeat the token resolution.
        /// </summary>
        public ITokenizedSqlStatement SqlStatement => new SqlStatement(warehouseQueryLoaderState.SqlStatement, warehouseQueryLoaderState.Tokens.Select(pipelineReferenceFactory.CreatePipelineReference).ToArray());

        public IncrementalLoad.IncrementalLoadType DefaultIncrementalType
        {
            get => warehouseQueryLoaderState.DefaultIncrementalType;
            set => warehouseQueryLoaderState.DefaultIncrementalType = value;
        }

        public IncrementalLoad.IncrementalLoadType QuickIncrementalType
        {
            get => warehouseQueryLoaderState.QuickIncrementalType;
            set => warehouseQueryLoaderState.QuickIncrementalType = value;
        }

        public FromWarehouseQueryLoaderRefreshSchemaSettingSummary LastSourceSchemaSettingSummary => warehouseQueryLoaderState.LastSourceSchemaSettingSummary;

        /// <summary>
        /// The pipelines this loader depends on are exactly those referenced by tokens in its
        /// statement.
        /// </summary>
        public override IReadOnlyList<IPipelineReference> PipelineReferences => SqlStatement.Tokens;

        public IFromWarehouseQueryLoaderState State => warehouseQueryLoaderState;

        public bool IsSourceSchemaFresh
        {
            get
            {
                return SummaryComparer.SummariesEqual(warehouseQueryLoaderState.LastSourceSchemaSettingSummary, BuildRefreshSchemaSettingSummary());
            }
        }

        private FromWarehouseQueryLoaderRefreshSchemaSettingSummary BuildRefreshSchemaSettingSummary()
        {
            FromWarehouseQueryLoaderRefreshSchemaSettingSummaryBuilder refreshSchemaSummaryBuilder = new FromWarehouseQueryLoaderRefreshSchemaSettingSummaryBuilder();
            FromWarehouseQueryLoaderRefreshSchemaSettingSummary currentRefreshSchemaSummary = refreshSchemaSummaryBuilder.BuildSummary(this);
            return currentRefreshSchemaSummary;
        }

        public override IPipelineTableSchema StagingSchema => SourceSchema;

        public override IPipelineTableSchema SourceSchema
        {
            get
            {
                // Throws an InvalidOperationException without a message until a schema has been
                // stored; StagingSchema throws the same way since it returns this property.
                if (warehouseQueryLoaderState.SourceSchema == null)
                {
                    throw new System.InvalidOperationException();
                }
                return warehouseQueryLoaderState.SourceSchema;
            }
        }

        public ObmeDor.Core.Relational.DataTableSchema QuerySchema
        {
            get => new ObmeDor.Core.Relational.DataTableSchema(warehouseQueryLoaderState.SourceSchema.Columns.Select(CreateDataRowColumn));

            set
            {
                // The schema is stored first and the summary is then built from the current
                // statement and tokens, so right after this setter the schema counts as fresh.
                warehouseQueryLoaderState.SourceSchema = new PipelineTableSchema(value.Columns.Select(CreateColumn));
                warehouseQueryLoaderState.LastSourceSchemaSettingSummary = BuildRefreshSchemaSettingSummary();
            }
        }

        private static DataRowColumn CreateDataRowColumn(Relational.IColumn column)
        {
            // Uses the column's database name and maps its modeller type to a SQL type;
            // CreateColumn goes the other way, turning the column name into a display name and the
            // SQL type back into a modeller type.
            return new DataRowColumn((string)column.Name.Database, column.DataType.ToSqlDataType());
        }

        private static Relational.IColumn CreateColumn(DataRowColumn column)
        {
            return new Relational.Column(new DisplayName(column.ColumnName), column.DataType.ToModellerType());
        }
    }
}
