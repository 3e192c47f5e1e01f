/*
 * Updates which pipelines a process script depends on, inside a validation run. The caller either
 * chooses all pipelines or sends explicit pipeline references. The references are resolved by the
 * pipeline reference factory, which looks each one up by id in the model or falls back to a
 * pipeline the script already references, matched by name.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class UpdateProcessScriptPipelineDependenciesCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IMutableProcessScriptState mutableProcessScript;
        private readonly IProcessScriptPipelineReferenceFactory processScriptPipelineReferenceFactory;

        public UpdateProcessScriptPipelineDependenciesCommand(
            IValidationRunner validationRunner,
            IMutableProcessScriptState mutableProcessScript, 
            IProcessScriptPipelineReferenceFactory processScriptPipelineReferenceFactory)
        {
            this.validationRunner = validationRunner;
            this.mutableProcessScript = mutableProcessScript;
            this.processScriptPipelineReferenceFactory = processScriptPipelineReferenceFactory;
        }

        public IEnumerable<ProcessScriptPipelineReferenceViewModel> PipelineReferences { get; set; }
        /// <summary>
        /// When true, this overrides whatever PipelineReferences contains.
        /// </summary>
        public bool DependsOnAllPipelines { get; set; }

        public void Execute()
        {
            validationRunner.RunAndValidate(() =>
            {
                // The all-pipelines flag is stored first, and the explicit list is then set to
                // match it.
                mutableProcessScript.DependsOnAllPipelines = DependsOnAllPipelines;
                // When all pipelines are chosen, the explicit list is cleared and
                // PipelineReferences is not enumerated. Otherwise ToList resolves every reference
                // before the assignment. This matters because the factory's fallback reads
                // ExplicitPipelineDependencies, so lookups still see the old list.
                mutableProcessScript.ExplicitPipelineDependencies = DependsOnAllPipelines
                    ? new List<IProcessScriptPipelineReferenceState>()
                    : PipelineReferences.Select(processScriptPipelineReferenceFactory.GetPipelineReferenceFromViewModel).ToList();
            });
        }

        public void Revert()
        {
        }
    }
}
