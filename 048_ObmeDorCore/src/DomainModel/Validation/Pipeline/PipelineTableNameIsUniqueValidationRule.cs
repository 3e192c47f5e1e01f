/*
 * Validation rule that fails a pipeline whose derived database name is also used by another
 * pipeline in the model.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DomainModel.Pipelines;
    using Pelvazo.Collections;

    internal class PipelineTableNameIsUniqueValidationRule : IValidationRule
    {
        public Enum Code => ValidationCode.PipelineNoUniqueTableName;

        public IValidationContext ValidationContext { get; }
        
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)this.ValidationContext.Pipeline.DerivedPipelineName.Database);
        
        public bool? Validate()
        {
            var databaseName = (string)this.ValidationContext.Pipeline.DerivedPipelineName.Database;

            // Names are compared as strings with ordinal case-insensitive matching, so Orders and
            // ORDERS clash; the rule passes only when no other pipeline matches.
            return this.OtherPipelines().None(pipeline => databaseName.Equals((string)pipeline.DerivedPipelineName.Database, StringComparison.OrdinalIgnoreCase));
        }

        public PipelineTableNameIsUniqueValidationRule(IValidationContext validationContext)
        {
            this.ValidationContext = validationContext;
        }

        private IEnumerable<IPipeline> OtherPipelines()
        {
            // Excluding the current pipeline by Id keeps it from matching its own name.
            return this.ValidationContext.Model.AllPipelines.Where(c => c.Id != this.ValidationContext.Pipeline.Id);
        }
    }
}
