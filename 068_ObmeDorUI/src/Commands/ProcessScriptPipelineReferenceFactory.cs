/*
 * Turns a pipeline reference sent from the process-script UI into domain reference state. It first
 * looks the pipeline up by id in the model. When no pipeline in the model has that id, it falls
 * back to a pipeline the script already references: it searches the explicit dependencies and then
 * the statement's pipeline tokens, matching by name. The result pairs that pipeline with the view
 * model's ScriptModifiesPipeline flag.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Models.ProcessScript;

namespace ObmeDor.UI.Commands
{
    public class ProcessScriptPipelineReferenceFactory : IProcessScriptPipelineReferenceFactory
    {
        private readonly IMutableProcessScriptState mutableProcessScript;
        private readonly IReadOnlyModel model;
        private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;

        public ProcessScriptPipelineReferenceFactory(
            IMutableProcessScriptState mutableProcessScript,
            IReadOnlyModel model,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            this.mutableProcessScript = mutableProcessScript;
            this.model = model;
            this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        public IProcessScriptPipelineReferenceState GetPipelineReferenceFromViewModel(
            ProcessScriptPipelineReferenceViewModel pipelineReferenceViewModel)
        {
            IPipelineReferenceState referencedPipeline;
            // The domain id is cast to Guid to compare it with the view model's id.
            // SingleOrDefault returns null when there is no match and throws if two pipelines
            // share the id.
            IPipeline pipeline = model.AllPipelines.SingleOrDefault(p => (Guid)p.Id == pipelineReferenceViewModel.PipelineReference.Id);
            if (pipeline != null)
            {
                // A pipeline found in the model gets a new reference state built by the factory.
                referencedPipeline = pipelineReferenceStateFactory.CreateReferenceState(pipeline);
            }
            else
            {
                // fall back to existing reference
                referencedPipeline = mutableProcessScript.ExplicitPipelineDependencies.Concat(mutableProcessScript.Statement.PipelineTokens).Select(p => p.Pipeline)
                    .First(p => p.Name == pipelineReferenceViewModel.PipelineReference.Name);
            }
            // The modifies flag always comes from the view model, whichever path supplied the
            // pipeline.
            return new ProcessScriptPipelineReferenceState(pipelineReferenceViewModel.ScriptModifiesPipeline, referencedPipeline);
        }
    }
}
