/*
 * Turns a set of input columns into rows, one per unpivoted column, and describes the result. The
 * schema comes from the unpivot schema transform. The SQL selects the configured pass-through
 * columns, attaches an unpivot clause, then adds the measure columns and the pivot column. Inside
 * that clause, each unpivoted input column is paired with a typed literal for its pivot key and
 * with its target measure column. Full and incremental loads share one builder, and the
 * incremental one also carries the lookup timestamp column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class UnpivotTransform : ITransform, ISchemaTransform
    {
        /// <summary>
        /// Supplies the pass-through, pivot, measure and unpivot column definitions that both the
        /// schema and the query are built from.
        /// </summary>
        UnpivotSettings settings;
        /// <summary>
        /// Converts pivot key values stored as invariant strings into values of the pivot column's
        /// data type for SQL literals.
        /// </summary>
        IInvariantStringToDataTypeConverter invariantStringConverter;

        public UnpivotTransform(
            UnpivotSettings settings,
            IInvariantStringToDataTypeConverter invariantStringConverter)
        {
            this.settings = settings;
            this.invariantStringConverter = invariantStringConverter;
        }

        internal static DataType DefaultMeasureColumnDataType => UnpivotSchemaTransform.DefaultMeasureColumnDataType;

        public string ViewNameSuffix => "Unpivot";

        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            // A fresh schema transform is built on each call; the measure types chosen in
            // CreateQUnpivot come from the same class, so the query's types match this schema.
            return new UnpivotSchemaTransform(settings).GetSchema(inputSchema);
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

        private IQuerySql GenerateQuery(ISelectSource selectSource, IPipelineTableSchema inputSchema, bool incrementalQuery)
        {
            // Select order is pass-through columns, then measure columns, then the pivot column.
            QSelect select = new QSelect(selectSource);

            // PassThrough columns
            select.AddColumns(settings.PassThroughColumnSettings
                .Select(s =>
                {
                    // The input schema is indexed by the setting's OutputColumnId, so a
                    // pass-through column keeps the id of the input column it reads.
                    IColumn column = inputSchema[s.OutputColumnId];
                    return CreateQColumnWithOverrides(column, s, selectSource);
                }));

            QUnpivot qUnpivot = CreateQUnpivot(inputSchema);
            select.AddUnpivot(qUnpivot);

            // The pivot column may be absent, and then only the measure columns follow the
            // pass-through ones.
            select.AddColumns(qUnpivot.MeasureColumnsForSelect.Concat(qUnpivot.PivotColumnForSelect.ToEnumerableOrEmpty()));

            switch (incrementalQuery)
            {
                // Only when the upstream is a query and the input schema lacks the timestamp
                // column is that column copied from the upstream select list, and only if the list
                // has it.
                case true when selectSource is IQuerySql selectQuerySql && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) is null:
                    // Add data timestamp in order to aggregate the max over incremental passes
                    selectQuerySql.Columns
                        .FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                        .Do(c => select.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }));
                    break;
            }
            
            return select;
        }

        public bool SupportsIncrementalQuery => true;

        public IEnumerable<IPipelineReference> PipelineReferences => Array.Empty<IPipelineReference>();

        QUnpivot CreateQUnpivot(IPipelineTableSchema inputSchema)
        {
            // Create a field for the search Column
            QUnpivot qUnpivot = new QUnpivot(CreateQColumn(settings.PivotColumnSettings));

            // Define the FOR columns and ON value columns for each field in the VALUES clause
            Dictionary<ColumnId, QColumn> valueColumns = settings.MeasureColumnSettings.ToDictionary(
                s => s.OutputColumnId,
                s =>
                {
                    // The measure type is resolved per measure from the input schema through the
                    // schema transform.
                    var measureDataType = new UnpivotSchemaTransform(settings).GetMeasureDataType(inputSchema, s);
                    return CreateQColumnForNewColumn(measureDataType.ToSqlDataType(), s.Name.Database);
                });

            // Duplicate key values share one literal; unpivot columns keyed 2021, 2021 and 2022
            // give two literals. Null values get none.
            var searchValues = settings.UnpivotColumnSettings
                .Select(s => s.PivotKeyValue.Value)
                .Distinct()
                .NotNull()
                .ToDictionary(v => v, v =>
                {
                    var searchLiteral = new QLiteral(settings.PivotColumnSettings.DataType.ToSqlDataType(), invariantStringConverter.ConvertValue(settings.PivotColumnSettings.DataType, v));
                    return searchLiteral;
                });

            // Each unpivot setting adds one (input column, key literal, measure column) entry. Its
            // MeasureColumn id must be one of the measure settings, or the dictionary lookup
            // throws KeyNotFoundException.
            foreach (var unpivotColumnSettings in settings.UnpivotColumnSettings)
            {
                // The input column is named only by its database name and has no Table set.
                var inputColumn = new QColumn(inputSchema[unpivotColumnSettings.InputColumnId].Name.Database);
                var searchColumn = searchValues[unpivotColumnSettings.PivotKeyValue.Value];
                var column = valueColumns[unpivotColumnSettings.MeasureColumn.ColumnId];
                qUnpivot.Add(inputColumn, searchColumn, column);
            }
            return qUnpivot;
        }

        static QColumn CreateQColumnWithOverrides(
            IColumn column,
            UnpivotPassThroughColumnSettings settings,
            ISelectSource table)
        {
            // Pass-through columns always have update options here, and the column is always
            // aliased to the updated name, even when the name is unchanged.
            var updatedColumn = column.CloneAndUpdate(settings.ColumnUpdateOptions);
            var qColumn = new QColumn(column.Name.Database, updatedColumn.Name.Database) { Table = table };
            if (column.DataType != updatedColumn.DataType && !IsSafeImplicitCast(column, updatedColumn))
            {
                var cast = qColumn with { DataType = updatedColumn.DataType.ToSqlDataType(), ExplicitCast = true };
                return cast;
            }
            return qColumn;
        }

        static QColumn CreateQColumnForNewColumn(SqlDataType dataType, DatabaseName databaseName)
        {
            // New columns have no source table and always carry an explicit cast to their SQL
            // type.
            var column = new QColumn(databaseName)
            {
                DataType = dataType,
                ExplicitCast = true,
            };
            return column;
        }

        static QColumn CreateQColumn(UnpivotPivotColumnSettings settings) => CreateQColumnForNewColumn(settings.DataType.ToSqlDataType(), settings.Name.Database);

        static bool IsSafeImplicitCast(IColumn column, IColumn mappedColumn)
        {
            // With the switch off this is always false, so every type change on a pass-through
            // column gets an explicit cast.
            return ModellerCoreSwitch.LessSqlCasting.Enabled && column.DataType.CanImplicitCastSafelyTo(mappedColumn.DataType);
        }
    }
}
