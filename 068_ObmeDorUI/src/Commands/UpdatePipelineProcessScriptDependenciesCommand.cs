/*
 * Replaces the list of process scripts that a pipeline depends on, inside a validation run. Each
 * reference sent by the client is resolved through the process script provider, using its id and
 * name, to a mutable script reference. The resolved list then becomes the pipeline's
 * ProcessScriptDependencies as a whole.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class UpdatePipelineProcessScriptDependenciesCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IPipeline pipeline;
        private readonly IProcessScriptProvider processScriptProvider;

        public UpdatePipelineProcessScriptDependenciesCommand(
            IValidationRunner validationRunner,
            IPipeline pipeline,
            IProcessScriptProvider processScriptProvider)
        {
            this.validationRunner = validationRunner;
            this.pipeline = pipeline;
            this.processScriptProvider = processScriptProvider;
        }

        public IEnumerable<ProcessScriptReferenceViewModel> ProcessScriptReferences { get; set; }

        public void Execute()
        {
            validationRunner.RunAndValidate(() =>
            {
                // ToList resolves every reference before the assignment, so the lookups run inside
                // the validation run. The old list is replaced rather than merged. An empty input
                // produces an empty dependency list.
                pipeline.ProcessScriptDependencies = ProcessScriptReferences.Select(GetScriptFromReference).ToList();
            });
        }

        private IMutableProcessScriptReference GetScriptFromReference(ProcessScriptReferenceViewModel reference)
        {
            // The view model's id is wrapped in a DomainObjectId, and the name is passed to the
            // lookup as well.
            return processScriptProvider.FindProcessScriptById(new DomainObjectId(reference.Id), reference.Name);
        }

        public void Revert()
        {
        }
    }
}
