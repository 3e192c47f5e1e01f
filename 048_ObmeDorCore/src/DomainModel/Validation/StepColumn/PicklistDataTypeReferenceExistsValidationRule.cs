/*
 * Error rule that checks the picklist pipeline referenced by a picklist column's data type
 * resolves to a pipeline with picklist configuration enabled. It reports UnknownPicklistPipeline
 * with the pipeline name and the column name.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class PicklistDataTypeReferenceExistsValidationRule : IValidationRule
    {
        private readonly IValidationContext validationContext;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;
        private readonly PicklistDataType dataType;
        private readonly string columnName;

        public PicklistDataTypeReferenceExistsValidationRule(IValidationContext validationContext, IPipelineReferenceFactory pipelineReferenceFactory, PicklistDataType dataType, string columnName)
        {
            this.validationContext = validationContext;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.dataType = dataType;
            this.columnName = columnName;
        }

        public Enum Code => ValidationCode.UnknownPicklistPipeline;

        public IValidationContext ValidationContext => validationContext;

        public Severity Severity => Severity.Error;

        /// <summary>
        /// columnName is the display name passed in by StepOutColumnRuleSet.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(dataType.PicklistPipeline.Name, columnName);

        public bool? Validate()
        {
            // Enabled is a plain bool, so this rule never returns null. A pipeline that resolves
            // but has picklists disabled fails. The kind-in-sync rule returns null in that same
            // case, which leaves this rule as the one that reports it.
            return pipelineReferenceFactory.CreatePipelineReference(dataType.PicklistPipeline).Resolve()
                .PicklistConfiguration.Enabled;
        }
    }
}
