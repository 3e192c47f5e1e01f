/*
 * Raises an error when a structure script modifies pipelines. A modification can show up either as
 * a pipeline token in its statement or in its explicit pipeline dependencies. Both sequences are
 * joined as IProcessScriptPipelineReference, so one predicate checks them together.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    public class StructureScriptDoesNotModifyPipelinesValidationRule
        : IValidationRule
    {
        public StructureScriptDoesNotModifyPipelinesValidationRule(
            IValidationContext validationContext
        )
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.StructureScriptModifiesPipelines;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments();

        /// <summary>
        /// The rule passes only if no token or explicit dependency in the combined sequence has
        /// ScriptModifiesPipeline set. A single modifying reference from either source fails it.
        /// </summary>
        public bool? Validate() =>
            ValidationContext.ProcessScript.Statement.PipelineTokens.Concat<IProcessScriptPipelineReference>(
                ValidationContext.ProcessScript.ExplicitPipelineDependencies
            )
                .None(d => d.ScriptModifiesPipeline);
    }
}
