/*
 * Reports a fixed set of pipeline Ids as the modified pipelines, looked up in the model each time
 * the property is read.
 */
using Pelvazo.Attributes;
using System.Collections. Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel. Pipelines;
using ObmeDor.Core.DomainModel. Pipelines.Jobs;

namespace ObmeDor.UI. Jobs
{
    internal class SpecificModifiedPipelinesProvider: IModifiedPipelinesProvider
    {
        private readonly IReadOnlyList<DomainObjectId> _pipelineIds;
        private readonly IReadOnlyModel _model;

        public SpecificModifiedPipelinesProvider([NotNull]IReadOnlyList<DomainObjectId> ids, [NotNull]IReadOnlyModel model)
        {
            _pipelineIds = ids;
            _model = model;
        }
         
        public IEnumerable<IPipeline> ModifiedPipelines
        {
            get
            {
                // A new set is built on every read; duplicate Ids collapse, and Ids with no
                // pipeline in the model simply produce nothing.
                var pipelineIds = _pipelineIds.ToHashSet();
                // The query is deferred, so it reflects the model at enumeration time.
                return _model.AllPipelines.Where(p => pipelineIds.Contains (p.Id));
            }
        }
    }
}
