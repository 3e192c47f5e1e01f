/*
 * Rule requiring a non-empty display name for the context column, reported as
 * StepColumnDisplayNameEmpty; the check is inherited from NameNotEmptyValidationRule.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class ColumnDisplayNameNotEmptyValidationRule : NameNotEmptyValidationRule
    {
        public ColumnDisplayNameNotEmptyValidationRule(IValidationContext validationContext)
            : base(validationContext)
        {
        }

        public override Enum Code => ValidationCode.StepColumnDisplayNameEmpty;
        protected override string DisplayName => ValidationContext.Column.Name.Display;
    }
}
