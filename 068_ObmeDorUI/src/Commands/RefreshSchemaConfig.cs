/*
 * Holds the input to a schema refresh job, which is the ids of the pipelines to refresh and the
 * dispatch id used for progress messages.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Commands
{
    public  class RefreshSchemaConfig
    {

        public RefreshSchemaConfig(IReadOnlyList<DomainObjectId> pipelineIds,  string dispatchId)
        {
            PipelineIds = pipelineIds;
            DispatchId = dispatchId;
        }
        public IReadOnlyList<DomainObjectId>  PipelineIds { get; }
        public string DispatchId { get; }
    }
}
