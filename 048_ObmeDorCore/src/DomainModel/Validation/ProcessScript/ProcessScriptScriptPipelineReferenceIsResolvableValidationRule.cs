/*
 * Flags a pipeline reference of a process script that cannot be resolved. It mirrors the
 * explicit-reference rule and differs from it only in its validation code.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class ProcessScriptScriptPipelineReferenceIsResolvableValidationRule
        : ProcessScriptPipelineReferenceIsResolvableValidationRule
    {
        public ProcessScriptScriptPipelineReferenceIsResolvableValidationRule(
            IValidationContext validationContext,
            IPipelineReference pipelineReference
        )
            : base(validationContext, pipelineReference) { }

        public override Enum Code => ValidationCode.ScriptScriptPipelineReferenceIsInvalid;

        /// <summary>
        /// The single message argument is the unresolved reference's name, taken from the base
        /// class's PipelineReference.
        /// </summary>
        public override IStringFormatArguments MessageArguments =>
            new StringFormatArguments(PipelineReference.Name);
    }
}
