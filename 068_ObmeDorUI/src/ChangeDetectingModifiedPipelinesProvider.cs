/*
 * Tracks which pipelines changed since a snapshot, by comparing each pipeline's JSON-serialized
 * state now with the serialized state captured earlier.
 */
using Pelvazo.Attributes;
using System;
using System. Collections. Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel. Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI. Jobs
{
    public class ChangeDetectingModifiedPipelinesProvider: IChangeDetectingModifiedPipelinesProvider
    {
        [NotNull]private readonly IReadOnlyModel _model;

        [CanBeNull] 
        private IDictionary<DomainObjectId, string> _originalStates;

        public ChangeDetectingModifiedPipelinesProvider([NotNull] IReadOnlyModel model)
        {
            _model = model;
        }

        public void SnapshotOriginalState()
        {
            // Calling this again replaces the earlier snapshot; ToDictionary throws if two
            // pipelines share an Id.
            _originalStates = _model.AllPipelines.ToDictionary(p => p.Id, Serialize);
        }

        private static string Serialize(IPipeline pipeline) =>
            PipelineJsonDataSerializer.Instance.Serialize(pipeline.State);

        /// <summary>
        /// Where is deferred, so the missing-snapshot exception is raised when the result is
        /// enumerated, not when the property is read; pipelines removed since the snapshot are
        /// never reported.
        /// </summary>
        public IEnumerable<IPipeline> ModifiedPipelines => _model.AllPipelines.Where(PipelineHasChanged);

        private bool PipelineHasChanged(IPipeline pipeline)
        {
            if (_originalStates == null)
            {
                throw new OriginalStateNotSnapshottedException();
            }

            var original = _originalStates.Get(pipeline.Id);
            // A null snapshot entry counts as modified; otherwise it is a plain string comparison
            // of the two serializations.
            return original == null || original != Serialize(pipeline);
        }
    }

    public class OriginalStateNotSnapshottedException: Exception
    {
        public OriginalStateNotSnapshottedException() : base("Modified pipelines accessed before original state has been snapshotted")
        {
        }
    }
}
