/*
 * Database-name validity variant for columns found in the last output schema, reported as
 * InvalidColumnDatabaseName; the checker logic is inherited.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class MappedColumnDatabaseNameValidationRule : ColumnDatabaseNameValidationRule
    {
        public MappedColumnDatabaseNameValidationRule(IValidationContext validationContext, IModelConnectionProvider modelConnectionProvider)
            : base(validationContext, modelConnectionProvider)
        {
        }

        public override Enum Code => ValidationCode.InvalidColumnDatabaseName;
    }
}
