/*
 * Reference state for a pipeline, built by PipelineReferenceStateFactory and the persisted
 * pipeline reference; its values go straight to DomainReferenceState.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using System;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public class PipelineReferenceState : DomainReferenceState, IPipelineReferenceState
    {
        public PipelineReferenceState(DomainObjectId id, Guid resourceId, string name) : base(id, resourceId, name)
        {

        }
    }
}
