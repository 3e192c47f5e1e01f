/*
 * Error-severity rule that checks whether a step's schema has columns of its own. Validate returns
 * true as soon as one column is neither the warehouse modified-time column nor the created-time
 * column. It returns false when the schema is empty or holds only those two columns.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Step
{
    internal class StepHasNoColumnsValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _stepSchema;

        public StepHasNoColumnsValidationRule(IValidationContext validationContext, IPipelineTableSchema stepSchema)
        {
            _stepSchema = stepSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.StepHasNoColumns;
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The arguments are, in order, the step name, the pipeline's display name in the default
        /// culture, and the two warehouse column names.
        /// </summary>
        public IStringFormatArguments MessageArguments => 
            new StringFormatArguments(ValidationContext.Step.Name)
                .Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue)
                .Add("Pelvazo_Timestamp")
                .Add("Pelvazo_CreatedTime");

        public bool? Validate()
        {
            return _stepSchema
                .Columns
                .Any(c => !WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(c) && !WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(c));
        }
    }
}
