/*
 * Warns about an explicit pipeline dependency and names that pipeline in its message. Validate
 * returns false unconditionally. Every instance therefore reports the warning for the pipeline
 * reference it was given.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class StructureScriptDoesNotHaveExplicitPipelineDependencyValidationRule
        : IValidationRule
    {
        /// <summary>
        /// Used only to build the message, since Validate never reads it.
        /// </summary>
        private readonly IPipelineReference _pipeline;

        public StructureScriptDoesNotHaveExplicitPipelineDependencyValidationRule(
            IValidationContext validationContext,
            IPipelineReference pipeline
        )
        {
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public Enum Code =>
            ValidationCode.StructureScriptHasExplicitPipelineReference;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_pipeline.Name);

        /// <summary>
        /// Always false, so the outcome never depends on the pipeline or the context.
        /// </summary>
        public bool? Validate() => false;
    }
}
