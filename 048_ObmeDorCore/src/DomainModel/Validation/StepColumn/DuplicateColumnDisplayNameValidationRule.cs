/*
 * Error rule that passes only when exactly one column of the step schema carries the context
 * column's display name.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class DuplicateColumnDisplayNameValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema stepSchema;

        public DuplicateColumnDisplayNameValidationRule(IValidationContext validationContext, IPipelineTableSchema stepSchema)
        {
            this.stepSchema = stepSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.StepDuplicateColumnDisplayName;
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Column.Name.Display);

        public bool? Validate()
        {
            // The comparison is ordinal and ignores case. A count of 1 is the column matching
            // itself. If another column is named "AMOUNT" next to "Amount", the count is 2 and the
            // rule fails; a count of 0 also fails.
            return stepSchema.Columns.Count(column => column.Name.Display.Value.Equals(ValidationContext.Column.Name.Display, StringComparison.OrdinalIgnoreCase)) == 1;
        }
    }
}
