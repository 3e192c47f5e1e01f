/*
 * Builds the schema and the SQL for a step that renames or retypes individual columns, using
 * per-column update options looked up by column id. GetSchema reports the updated columns whenever
 * any column has options. GenerateQuery emits a SELECT only when at least one column needs a new
 * database name or a cast the switch does not treat as implicit. Both entry points share one
 * private builder. The incremental path also carries a lookup timestamp column from the source
 * query.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class ColumnMappingTransform : ITransform, ISchemaTransform
    {
        /// <summary>
        /// Source of the per-column update options; a null result for a column id means that column
        /// is left as it is.
        /// </summary>
        IMappingTransformSettings settings;

        public ColumnMappingTransform(IMappingTransformSettings settings)
        {
            this.settings = settings;
        }


        public string ViewNameSuffix => "Mappings";


        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            // With no options for any column, the same schema instance is returned rather than a
            // rebuilt copy.
            if (!HasSettings(inputSchema, forQuery: false)) return inputSchema;
            var columns = inputSchema.Columns.Select(OverriddenColumn);
            return new PipelineTableSchema(columns);
        }

        public IQuerySql GenerateQuery(
            ITableId sourceTable,
            IPipeline pipeline,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            IncrementalLoad.ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            // A full load selects straight from the physical source table, and the incremental
            // path selects from the upstream query; the pipeline, parameter and id-generator
            // arguments are not used.
            return GenerateQuery(new QTable(sourceTable), inputSchema, incrementalQuery: false);
        }

        public IQuerySql GenerateIncrementalQuery(
            ISelectSource sourceQuery,
            IPipeline pipeline,
            IStep step,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            IncrementalLoad.ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            return GenerateQuery(sourceQuery, inputSchema, incrementalQuery: true);
        }

        public bool SupportsIncrementalQuery => true;

        private IQuerySql GenerateQuery(ISelectSource selectSource, IPipelineTableSchema inputSchema, bool incrementalQuery)
        {
            // Null means no SQL is needed, e.g. an int column moved to a type it casts to safely
            // under the same database name, even though GetSchema still reports that column as
            // changed.
            if (!HasSettings(inputSchema, forQuery: true)) return null;

            QSelect query = new QSelect(selectSource);
            
            // One select column per input column, in input order, so the query lines up with the
            // schema GetSchema builds.
            query.AddColumns(inputSchema.Columns.Select(c => CreateQColumnWithOverrides(c, selectSource)));
            
            switch (incrementalQuery)
            {
                // Only when the upstream is itself a query and the input schema lacks the
                // timestamp column, the column is copied from the upstream select list if it is
                // present there; otherwise nothing is added.
                case true when selectSource is IQuerySql selectQuerySql && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) is null:
                    // Add data timestamp in order to aggregate the max over incremental passes
                    selectQuerySql.Columns
                        .FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                        .Do(c => query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }));
                    break;
            }

            return query;
        }

        public System.Collections.Generic.IEnumerable<IPipelineReference> PipelineReferences => System.Array.Empty<IPipelineReference>();

        bool HasSettings(IPipelineTableSchema inputSchema, bool forQuery)
        {
            // Any single column with options is enough: forQuery false asks whether the schema
            // changes, and forQuery true asks whether the SQL must change.
            return inputSchema.Columns.Any(
                c =>
                {
                    var updateOptions = settings.GetColumnUpdateOptions(c.Id);
                    return updateOptions != null && (!forQuery || RequiredForQuery(c, updateOptions));
                });
        }

        static bool RequiredForQuery(IColumn column, ColumnUpdateOptions updateOptions)
        {
            var updatedColumn = column.CloneAndUpdate(updateOptions);
            bool isSafeImplicitCast = IsSafeImplicitCast(column, updatedColumn);

            // The && binds tighter than ||, so a rename alone is enough. For example, Amt int to
            // Amt decimal with a safe implicit cast gives false, and Amt to Amount with the same
            // type gives true.
            return column.DataType != updatedColumn.DataType && !isSafeImplicitCast
                || updatedColumn.Name.Database != column.Name.Database;
        }

        IColumn OverriddenColumn(IColumn column)
        {
            var updateOptions = settings.GetColumnUpdateOptions(column.Id);
            return updateOptions != null
                ? column.CloneAndUpdate(updateOptions)
                : column;
        }

        QColumn CreateQColumnWithOverrides(IColumn column, ISelectSource selectSource)
        {
            var updateOptions = settings.GetColumnUpdateOptions(column.Id);
            if (updateOptions is null)
            {
                // Unmapped columns are selected by their database name with no alias.
                return new QColumn(column.Name.Database) { Table = selectSource };
            }

            var updatedColumn = column.CloneAndUpdate(updateOptions);
            // The source name is aliased to the updated database name, and the two are equal when
            // only the type changed.
            var qColumn = new QColumn(column.Name.Database, updatedColumn.Name.Database) { Table = selectSource };

            if (column.DataType != updatedColumn.DataType && !IsSafeImplicitCast(column, updatedColumn))
            {
                // The copy keeps the alias and adds the target SQL type with a forced cast.
                var cast = qColumn with { DataType = updatedColumn.DataType.ToSqlDataType(), ExplicitCast = true };
                return cast;
            }
            return qColumn;
        }

        static bool IsSafeImplicitCast(IColumn column, IColumn overriddenColumn)
        {
            // With the switch off this is always false, so every type change gets an explicit
            // cast.
            return ModellerCoreSwitch.LessSqlCasting.Enabled
                && column.DataType.CanImplicitCastSafelyTo(overriddenColumn.DataType);
        }
    }
}
