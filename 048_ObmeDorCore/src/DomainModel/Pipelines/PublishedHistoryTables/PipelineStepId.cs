/*
 * Identifies one step in a pipeline by pairing the pipeline's DomainObjectId with the step's Guid,
 * and compares by value, so two instances holding the same pair are equal and hash alike.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables
{
    sealed class PipelineStepId : IEquatable<PipelineStepId>
    {
        public PipelineStepId(DomainObjectId pipelineId,
            Guid stepId)
        {
            PipelineId = pipelineId;
            StepId = stepId;
        }

        public DomainObjectId PipelineId { get; }
        public Guid           StepId     { get; }

        public bool Equals(PipelineStepId other)
        {
            return other          != null
                   && PipelineId.Equals(other.PipelineId)
                   && StepId.Equals(other.StepId);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this,
                                obj))
                return true;
            // Requires the exact runtime type, so an object of any other type is never equal.
            if (obj.GetType() != GetType())
                return false;
            return Equals((PipelineStepId) obj);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 before the XOR stops the two component hashes from cancelling
            // each other out when they match.
            return (PipelineId.GetHashCode() * 397) ^ StepId.GetHashCode();
        }
    }
}
