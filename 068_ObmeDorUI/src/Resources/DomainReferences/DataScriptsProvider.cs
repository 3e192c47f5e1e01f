/*
 * Turns mutable process script references into read-only data-script views. The provider resolves
 * the references, keeps enabled scripts of Data type and wraps each one in a DataScriptAdapter.
 * The adapter applies the same filter to the script's own dependencies, so following
 * DataScriptDependencies yields further adapters. Pipeline dependencies are built from explicit
 * dependencies plus the pipeline tokens in the script's statement, unless the script depends on
 * all pipelines.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [SingleInstance(As = new[] { typeof(IDataScriptsProvider) })]
    public class DataScriptsProvider : IDataScriptsProvider
    {
        // Each call builds a new list of new adapters. For example, references to an enabled Data
        // script, a disabled Data script and an enabled Structure script give a list with one
        // item.
        public IReadOnlyList<IDataScript> DataScripts(IReadOnlyList<IMutableProcessScriptReference> scriptReferences)
        {
            return scriptReferences.ResolveValid()
                                   .Where(s => s.ScriptType == ScriptType.Data && (s.IsEnabled))
                                   .Select(s => new DataScriptAdapter(s))
                                   .ToList();
        }
    }

    public class DataScriptAdapter : ProcessScriptAdapter, IDataScript
    {
        private readonly IMutableProcessScript _processScript;

        public DataScriptAdapter(IMutableProcessScript processScript) : base(processScript)
        {
            _processScript = processScript;
        }

        /// <summary>
        /// Recomputed on every read, returning new adapter objects each time; the base class
        /// compares adapters by ProcessScriptId, so adapters from repeated reads still compare
        /// equal.
        /// </summary>
        public IReadOnlyList<IDataScript> DataScriptDependencies =>
            _processScript.ScriptDependencies
                          .ResolveValid()
                          .Where(r => r.ScriptType == ScriptType.Data && (r.IsEnabled))
                          .Select(s => new DataScriptAdapter(s))
                          .ToList();

        public IReadOnlyList<IPipeline> ResolvePipelineDependencies(IReadOnlyModel model)
        {
            // When the script depends on all pipelines, its explicit dependencies and statement
            // tokens are ignored and the model's full pipeline list is returned.
            if (!_processScript.DependsOnAllPipelines)
            {
                // Explicit dependencies come first, then pipelines referenced in the statement; a
                // pipeline named in both places is not de-duplicated here.
                IReadOnlyList<IPipeline> tableDependencies = _processScript.ExplicitPipelineDependencies
                                                                           .Concat(_processScript.Statement.PipelineTokens)
                                                                           .Select(t => t.Pipeline)
                                                                           .ResolveValid()
                                                                           .ToList();
                return tableDependencies;
            }
            return model.AllPipelines;
        }

        /// <summary>
        /// Uses the same two sources as ResolvePipelineDependencies but keeps only entries flagged
        /// as modifying their pipeline, and DependsOnAllPipelines is not checked.
        /// </summary>
        public IReadOnlyList<IPipeline> PipelinesModifiedByScript =>
            _processScript.ExplicitPipelineDependencies
                          .Concat(_processScript.Statement.PipelineTokens)
                          .Where(d => d.ScriptModifiesPipeline)
                          .Select(t => t.Pipeline)
                          .ResolveValid()
                          .ToList();
    }
}
