/*
 * Abstract error rule that passes only when the lookup counts the context column's id at most once
 * in each supplied schema; subclasses supply only the Code. The message arguments are the final
 * column name from the lookup and the column's display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Step;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal abstract class ColumnDatabaseNameIsUniqueValidationRule : IValidationRule
    {
        private readonly IReadOnlyList<IPipelineTableSchema> schemas;
        private readonly ISchemaColumnNameLookup columnNameLookup;
        public abstract Enum Code { get; }

        protected ColumnDatabaseNameIsUniqueValidationRule(IValidationContext validationContext, IReadOnlyList<IPipelineTableSchema> schemas, ISchemaColumnNameLookup columnNameLookup)
        {
            this.schemas = schemas;
            this.columnNameLookup = columnNameLookup;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        /// <summary>
        /// A null final name from the lookup becomes an empty string, so the formatter always gets
        /// two arguments.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty.Add(columnNameLookup.GetFinalColumnName(ValidationContext.Column.Id) ?? string.Empty)
            .Add(ValidationContext.Column.Name.Display);

        public bool? Validate()
        {
            // All stops at the first schema whose count is over 1. Reversing only changes which
            // schema is checked first, so the last schema is tried first. An empty list passes.
            return schemas.Reverse().All(ColumnIsUnique);
        }

        private bool ColumnIsUnique(IPipelineTableSchema schema)
        {
            // A count of 0 or 1 passes and 2 fails. The counting itself is done by the lookup.
            return columnNameLookup.GetColumnCount(schema, ValidationContext.Column.Id) <= 1;
        }
    }
}
