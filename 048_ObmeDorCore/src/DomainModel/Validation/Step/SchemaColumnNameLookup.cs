/*
 * Resolves column ids to names that the name checker turns into valid database names, across an
 * ordered list of pipeline table schemas, and counts the columns in a schema that share a valid
 * name. GetFinalColumnName searches the schemas from last to first and returns the valid name from
 * the first schema that holds the column, or null if none does. GetColumnCount uses per-schema
 * name counts, built once on first use from every schema in the list, so the schema passed to it
 * must be one of those.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Step
{
    internal class SchemaColumnNameLookup : ISchemaColumnNameLookup
    {
        private readonly INameChecker _nameChecker;
        private readonly IReadOnlyList<IPipelineTableSchema> _schemas;
        /// <summary>
        /// Inner dictionaries compare keys case-insensitively, so names that differ only in case
        /// share one count.
        /// </summary>
        private readonly Lazy<Dictionary<IPipelineTableSchema, Dictionary<string, int>>> _columnNameCountsBySchema;

        public SchemaColumnNameLookup(INameChecker nameChecker, IReadOnlyList<IPipelineTableSchema> schemas)
        {
            _nameChecker = nameChecker;
            _schemas = schemas;
            _columnNameCountsBySchema = new(CreateColumnCountLookup);
        }

        public string? GetFinalColumnName(ColumnId columnId)
        {
            var column = _schemas
                .Reverse()//We want to find the column name _most likely_ to appear in the final output, so search the schemas from last to first.
                .Select(s => s[columnId])
                .NotNull()
                .FirstOrDefault();

            return (column != null) ? ValidDatabaseName(column) : null;
        }
        
        public int GetColumnCount(IPipelineTableSchema schema, ColumnId columnId)
        {
            var column = schema[columnId];
            // A column the schema lacks counts as zero and is never looked up.
            if(column == null)
            {
                return 0;
            }
            var validName = ValidDatabaseName(column);
            // If a schema's columns have the valid names "Amount" and "AMOUNT", both map to one
            // key and the count is 2.
            return _columnNameCountsBySchema.Value[schema][validName];
        }

        /// <summary>
        /// Distinct comes first because ToDictionary throws on a duplicate key.
        /// </summary>
        private Dictionary<IPipelineTableSchema, Dictionary<string, int>> CreateColumnCountLookup()
        {
            return _schemas
                .Distinct()//Some steps might reference the same parent step more than once
                .ToDictionary(s => s, GetColumnCountsByName);
        }

        private Dictionary<string, int> GetColumnCountsByName(IPipelineTableSchema schema)
        {
            return schema
                .Columns
                .GroupBy(ValidDatabaseName, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(n => n.Key, n => n.Count(), StringComparer.OrdinalIgnoreCase);
        }
        
        private string ValidDatabaseName(IColumn column)
        {
            return _nameChecker.GetValidName((string)column.Name.Database);
        }
    }
}
