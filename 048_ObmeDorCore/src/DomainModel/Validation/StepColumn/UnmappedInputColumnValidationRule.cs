/*
 * Error rule that checks a column from the step's declared input schema is still present, by id,
 * in actualInputSchema.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class UnmappedInputColumnValidationRule : IValidationRule
    {
        private IPipelineTableSchema actualInputSchema;

        public UnmappedInputColumnValidationRule(IValidationContext validationContext, IPipelineTableSchema actualInputSchema)
        {
            this.actualInputSchema = actualInputSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.UnmappedInputColumn;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Column.Name.Display);

        public bool? Validate()
        {
            if (this.ValidationContext.Step.InputSchema.Columns.None(column => column.Id == this.ValidationContext.Column.Id)) //if this isn't an input column, a different rule will handle this
            {
                return null;
            }
            // Only ids are compared. A column in the step's InputSchema but missing from
            // actualInputSchema gives false, and a renamed column with the same id passes.
            return actualInputSchema.Columns.Any(column => column.Id == this.ValidationContext.Column.Id);
        }
    }
}
