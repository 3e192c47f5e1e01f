/*
 * Warns when a data script stands alone. The rule passes if the script declares any pipeline or
 * script dependency of its own, or if any pipeline or process script in the model lists it as a
 * dependency. The message names the script.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    public class DataScriptHasDependenciesOrDependentsValidationRule : IValidationRule
    {
        public DataScriptHasDependenciesOrDependentsValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.DataScriptHasNoDependenciesOrDependents;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments
        {
            get { return new StringFormatArguments(ValidationContext.ProcessScript.Name); }
        }

        public bool? Validate()
        {
            // This short-circuits. HasDependents scans the whole model, so it only runs when the
            // script declares no dependency of its own.
            return HasDependencies || HasDependents;
        }

        /// <summary>
        /// Only references returned by ResolveValid are compared. A pipeline or another script that
        /// lists this script counts as a dependent.
        /// </summary>
        private bool HasDependents => ValidationContext.Model.AllPipelines.Any(p => p.ProcessScriptDependencies.ResolveValid()
                                                                                      .Contains(ValidationContext.ProcessScript))
                                      || ValidationContext.Model.ProcessScripts.Any(s => s.ScriptDependencies.ResolveValid()
                                                                                          .Contains(ValidationContext.ProcessScript));

        private bool HasDependencies
        {
            get
            {
                // Any one of three counts: depending on all pipelines, at least one explicit or
                // statement-referenced pipeline, or at least one script dependency. Concat lets a
                // single Any cover both pipeline sources.
                return ValidationContext.ProcessScript.DependsOnAllPipelines
                       || ValidationContext.ProcessScript.ExplicitPipelineDependencies.Concat(ValidationContext.ProcessScript.Statement.PipelineTokens).Any()
                       || ValidationContext.ProcessScript.ScriptDependencies.Any();
            }
        }
    }
}
