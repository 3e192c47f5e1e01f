/*
 * Answers which data scripts modify a given pipeline by turning each script's list of modified
 * pipelines into a pipeline-to-scripts dictionary. The dictionary is built lazily on the first
 * query and reused by every later call. Scripts added to the model afterwards are therefore not
 * seen.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ScriptsModifyingPipelinesLookup : IScriptsModifyingPipelinesLookup
    {
        private readonly IReadOnlyModel _model;
        private readonly Lazy<IDictionary<IPipeline, List<IDataScript>>> _pipelineModifications;

        public ScriptsModifyingPipelinesLookup(IReadOnlyModel model)
        {
            _model = model;
            _pipelineModifications = new Lazy<IDictionary<IPipeline, List<IDataScript>>>(BuildPipelineModifications);
        }

        public IReadOnlyList<IDataScript> GetScriptsModifyingPipeline(IPipeline pipeline)
        {
            // When no script modifies the pipeline, the caller gets a new empty list rather than
            // null.
            return _pipelineModifications.Value.Get(pipeline) ?? new List<IDataScript>();
        }

        private IDictionary<IPipeline, List<IDataScript>> BuildPipelineModifications()
        {
            var dict = new Dictionary<IPipeline, List<IDataScript>>();
            // A script that lists the same pipeline twice is added to that pipeline's list twice.
            // Scripts appear in each list in the order of the model's DataScripts.
            _model.DataScripts.ForEach(s => s.PipelinesModifiedByScript.ForEach(p => GetModifyingScriptListForPipeline(dict, p).Add(s)));
            return dict;
        }

        private static List<IDataScript> GetModifyingScriptListForPipeline(IDictionary<IPipeline, List<IDataScript>> dict, IPipeline pipeline)
        {
            if (dict.TryGetValue(pipeline, out var scriptsToRunAfter) == false)
            {
                scriptsToRunAfter = new List<IDataScript>();
                dict[pipeline] = scriptsToRunAfter;
            }
            return scriptsToRunAfter;
        }
    }
}
