/*
 * Database-name validity variant for unmapped columns, reported as
 * UnmappedColumnInvalidColumnDatabaseName; the checker logic is inherited.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class UnmappedColumnDatabaseNameValidationRule : ColumnDatabaseNameValidationRule
    {
        public UnmappedColumnDatabaseNameValidationRule(IValidationContext validationContext, IModelConnectionProvider modelConnectionProvider)
            : base(validationContext, modelConnectionProvider)
        {
        }

        public override Enum Code => ValidationCode.UnmappedColumnInvalidColumnDatabaseName;
    }
}
