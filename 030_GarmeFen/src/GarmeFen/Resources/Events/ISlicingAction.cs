/*
 * An IAction that slices by a set of cube members within one catalog and holds an ActionArtifact
 * for each member, keyed by string.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Events
{
    public interface ISlicingAction : IAction
    {
        IEnumerable<IPelvazoMember> SlicingMembers { get; }
        SerializableDictionary<string, ActionArtifact> MemberArtifacts { get; }
        string SlicingCatalog { get; }
        /// <summary>
        /// Hands evaluation output back to the action: a string-keyed artifact map of the same type
        /// as MemberArtifacts, the trigger details and a resource repository.
        /// </summary>
        void NotifyEvaluationResults(SerializableDictionary<string, ActionArtifact> memberArtifacts, FilteringActionTriggerDetails triggerDetails, ISystemResourceRepository resourceRepository);
    }
}
