/*
 * Gives the column id for a result-row column by trying three sources in order: the pipeline
 * schema's column with that database name, then the extra mappings supplied at construction, then
 * a new id built from the column name.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.Helper
{
    public class PipelineSchemaColumnIdProvider : IColumnIdProvider
    {
        private readonly IPipelineTableSchema _schema;
        private readonly IReadOnlyDictionary<string, ColumnId> _schemaColumnMap;

        /// <summary>
        /// Generates column IDs that matches a pipeline schema.
        /// </summary>
        /// <param name="schema">The pipeline schema</param>
        /// <param name="bonusMappings">A collection of non-schema columns</param>
        public PipelineSchemaColumnIdProvider(IPipelineTableSchema schema, IReadOnlyDictionary<string, ColumnId> bonusMappings)
        {
            _schema = schema;
            _schemaColumnMap = bonusMappings;
        }

        public ColumnId GetColumnId(DataRowColumn dataRowColumn)
        {
            // Example: a column named Amount that is missing from the schema but present in
            // bonusMappings gets the mapped id. If it is missing from both, it gets new
            // ColumnId("Amount"), so a non-null id always comes back.
            var columnId =
                _schema.GetColumnByName(new DatabaseName(dataRowColumn.ColumnName)).Safe(c => c.Id)
                ?? _schemaColumnMap.Get(dataRowColumn.ColumnName)
                ?? new ColumnId(dataRowColumn.ColumnName);

            return columnId;
        }
    }
}
