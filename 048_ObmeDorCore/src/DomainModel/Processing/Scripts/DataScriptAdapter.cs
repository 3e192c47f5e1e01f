/*
 * Presents a stored process script as a data script, exposing its enabled data-script
 * dependencies, the pipelines it reads and the pipelines it modifies.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public class DataScriptAdapter : ProcessScriptAdapter, IDataScript
    {
        private readonly IMutableProcessScript _processScript;


        public DataScriptAdapter(IMutableProcessScript processScript) : base(processScript)
        {
            _processScript = processScript;
        }

        /// <summary>
        /// Rebuilt on every read: only valid, enabled data scripts are kept, each wrapped in a new
        /// adapter.
        /// </summary>
        public IReadOnlyList<IDataScript> DataScriptDependencies =>
            _processScript.ScriptDependencies
                          .ResolveValid()
                          .Where(r => (r.ScriptType == ScriptType.Data) && (r.IsEnabled))
                          .Select(s => new DataScriptAdapter(s))
                          .ToList();

        public IReadOnlyList<IPipeline> ResolvePipelineDependencies(IReadOnlyModel model)
        {
            // With DependsOnAllPipelines unset, the result is the explicit dependencies plus the
            // statement's token pipelines; Concat keeps duplicates, so a pipeline listed both ways
            // appears twice.
            if (!_processScript.DependsOnAllPipelines)
            {
                var pipelines = _processScript.ExplicitPipelineDependencies.Concat(_processScript.Statement.PipelineTokens)
                    .Select(t => t.Pipeline)
                    .ResolveValid()
                    .ToList();
                return pipelines;
            }

            return model.AllPipelines;
        }

        /// <summary>
        /// Uses the same two sources but keeps only references flagged as modifying, and ignores
        /// DependsOnAllPipelines.
        /// </summary>
        public IReadOnlyList<IPipeline> PipelinesModifiedByScript =>
            _processScript.ExplicitPipelineDependencies.Concat(_processScript.Statement.PipelineTokens)
                         .Where(d => d.ScriptModifiesPipeline)
                         .Select(t => t.Pipeline)
                         .ResolveValid()
                         .ToList();
    }
}
