/*
 * Wraps a data script as a node in the warehouse operation graph. Its dependencies are recomputed
 * from the model on each read: the pipelines the script reads, plus the scripts that modify those
 * pipelines (except pipelines this script modifies itself), plus the script's declared script
 * dependencies. Visitors are dispatched to the wrapped script, not to this wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing
{
    public class DataScriptWithWarehouseDataDependencies : IWarehouseOperationWithDependencies
    {
        private readonly IDataScript _dataScript;
        private readonly IScriptsModifyingPipelinesLookup _scriptsModifyingPipelinesLookup;
        private readonly IReadOnlyModel _model;

        internal DataScriptWithWarehouseDataDependencies(IDataScript dataScript, IScriptsModifyingPipelinesLookup scriptsModifyingPipelinesLookup, IReadOnlyModel model)
        {
            _dataScript = dataScript;
            _scriptsModifyingPipelinesLookup = scriptsModifyingPipelinesLookup;
            _model = model;
        }

        public IDomainObject DomainObject => _dataScript;

        public IWarehouseOperationNodes Dependencies
        {
            get
            {
                // Resolved against the model on every access, so nothing is cached and the result
                // follows model changes.
                var originalDependentPipelines = _dataScript.ResolvePipelineDependencies(_model);
                // Pipelines the script modifies itself are excluded from the lookup; e.g. reading
                // A and B while modifying B leaves only A to look up modifying scripts for.
                var referencedUnmodifiedPipelines = originalDependentPipelines.Except(_dataScript.PipelinesModifiedByScript);
                var scriptsModifyingUnmodifiedPipelines = referencedUnmodifiedPipelines.SelectMany(_scriptsModifyingPipelinesLookup.GetScriptsModifyingPipeline);

                // Distinct keeps a single entry for a script that is both declared and found
                // through the lookup; the pipeline list returned is the full resolved set,
                // including modified pipelines.
                var dependentDataScripts = scriptsModifyingUnmodifiedPipelines.Concat(_dataScript.DataScriptDependencies)
                                                                              .Distinct()
                                                                              .ToArray();

                return new WarehouseOperationNodes(dependentDataScripts, originalDependentPipelines);
            }
        }

        public void Accept(IWarehouseOperationVisitor visitor)
        {
            visitor.Visit(_dataScript);
        }

        public T Accept<T>(IWarehouseOperationVisitor<T> visitor)
        {
            return visitor.Visit(_dataScript);
        }
    }

    /// <summary>
    /// Holds the script and pipeline nodes an operation depends on; the single-argument form uses
    /// an empty pipeline list.
    /// </summary>
    public class WarehouseOperationNodes : IWarehouseOperationNodes
    {
        public WarehouseOperationNodes(IReadOnlyList<IDataScript> dataScripts, IReadOnlyList<IPipeline> pipelines)
        {
            DataScripts = dataScripts;
            Pipelines = pipelines;
        }

        public WarehouseOperationNodes(IReadOnlyList<IDataScript> dataScripts) : this(dataScripts, Array.Empty<IPipeline>())
        {
        }

        public IReadOnlyList<IDataScript> DataScripts { get; }
        public IReadOnlyList<IPipeline> Pipelines { get; }
    }
}
