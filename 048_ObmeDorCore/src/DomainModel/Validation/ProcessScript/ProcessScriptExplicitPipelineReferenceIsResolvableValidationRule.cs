/*
 * Flags an explicit pipeline reference of the process script that cannot be resolved. The
 * resolution check and the reference come from the shared base rule, so this class only sets the
 * code and the message.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    internal class ProcessScriptExplicitPipelineReferenceIsResolvableValidationRule
        : ProcessScriptPipelineReferenceIsResolvableValidationRule
    {
        public ProcessScriptExplicitPipelineReferenceIsResolvableValidationRule(
            IValidationContext validationContext,
            IPipelineReference pipelineReference
        )
            : base(validationContext, pipelineReference) { }

        public override Enum Code => ValidationCode.ScriptExplicitPipelineReferenceIsInvalid;

        /// <summary>
        /// The single message argument is the reference's name, read through the base class's
        /// PipelineReference property.
        /// </summary>
        public override IStringFormatArguments MessageArguments =>
            new StringFormatArguments(PipelineReference.Name);
    }
}
