/*
 * Replaces the list of scripts that a process script depends on, inside a validation run. Each
 * reference sent by the client is resolved through the process script provider, using its id and
 * name. The resolved list then becomes the script's ScriptDependencies as a whole.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class UpdateProcessScriptScriptDependenciesCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IMutableProcessScript mutableProcessScript;
        private readonly IProcessScriptProvider processScriptProvider;

        public UpdateProcessScriptScriptDependenciesCommand(
            IValidationRunner validationRunner,
            IMutableProcessScript mutableProcessScript,
            IProcessScriptProvider processScriptProvider)
        {
            this.validationRunner = validationRunner;
            this.mutableProcessScript = mutableProcessScript;
            this.processScriptProvider = processScriptProvider;
        }

        public IEnumerable<ProcessScriptReferenceViewModel> ProcessScriptReferences { get; set; }

        public void Execute()
        {
            // ToList finishes all lookups before the assignment, so the lookups run inside the
            // validation run and the old list is replaced, not merged.
            validationRunner.RunAndValidate(() => { mutableProcessScript.ScriptDependencies = ProcessScriptReferences.Select(GetScriptFromReference).ToList(); });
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
