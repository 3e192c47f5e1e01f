/*
 * Uniqueness variant that TransformOutColumnRuleSet picks when the column is in the last output
 * schema. It reports StepDuplicateColumnDatabaseName, and all checking is inherited.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Step;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class MappedColumnDatabaseNameIsUniqueValidationRule : ColumnDatabaseNameIsUniqueValidationRule
    {
        public MappedColumnDatabaseNameIsUniqueValidationRule(IValidationContext validationContext, IReadOnlyList<IPipelineTableSchema> schemas, ISchemaColumnNameLookup columnNameLookup)
            : base(validationContext, schemas, columnNameLookup)
        {
        }

        public override Enum Code => ValidationCode.StepDuplicateColumnDatabaseName;
    }
}
