/*
 * Pairs stored state, a pipeline reference plus whether the script modifies that pipeline, with a
 * live object that resolves the pipeline through a factory.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public class ProcessScriptPipelineReference : IProcessScriptPipelineReference
    {
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;

        public ProcessScriptPipelineReference(IProcessScriptPipelineReferenceState state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.State = state;
        }

        public IProcessScriptPipelineReferenceState State { get; }

        public bool ScriptModifiesPipeline => State.ScriptModifiesPipeline;

        /// <summary>
        /// Asks the factory for a new reference on every read instead of caching one.
        /// </summary>
        public IPipelineReference Pipeline => pipelineReferenceFactory.CreatePipelineReference(State.Pipeline);
    }

    public class ProcessScriptPipelineReferenceState : IProcessScriptPipelineReferenceState
    {
        public ProcessScriptPipelineReferenceState(bool scriptModifiesPipeline, IPipelineReferenceState pipeline)
        {
            ScriptModifiesPipeline = scriptModifiesPipeline;
            Pipeline = pipeline;
        }

        /// <summary>
        /// Without the flag the script is recorded as only reading the pipeline:
        /// ScriptModifiesPipeline defaults to false.
        /// </summary>
        public ProcessScriptPipelineReferenceState(IPipelineReferenceState pipeline) : this(false, pipeline)
        {

        }

        public bool ScriptModifiesPipeline { get; }

        public IPipelineReferenceState Pipeline { get; }
    }
}
