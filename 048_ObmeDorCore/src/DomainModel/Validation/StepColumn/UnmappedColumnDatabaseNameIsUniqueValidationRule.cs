/*
 * Uniqueness variant for columns absent from the last output schema, reported as
 * UnmappedColumnStepDuplicateColumnDatabaseName; it checks exactly like the mapped variant.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Step;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class UnmappedColumnDatabaseNameIsUniqueValidationRule : ColumnDatabaseNameIsUniqueValidationRule
    {
        public UnmappedColumnDatabaseNameIsUniqueValidationRule(IValidationContext validationContext, IReadOnlyList<IPipelineTableSchema> schemas, ISchemaColumnNameLookup columnNameLookup)
            : base(validationContext, schemas, columnNameLookup)
        {
        }

        public override Enum Code => ValidationCode.UnmappedColumnStepDuplicateColumnDatabaseName;
    }
}
