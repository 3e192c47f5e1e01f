/*
 * Converts a process script pipeline reference view model into the domain's pipeline reference
 * state.
 */
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Models.ProcessScript;

namespace ObmeDor.UI.Commands {
    public interface IProcessScriptPipelineReferenceFactory {
        IProcessScriptPipelineReferenceState GetPipelineReferenceFromViewModel (ProcessScriptPipelineReferenceViewModel pipelineReferenceViewModel);
    }
}
