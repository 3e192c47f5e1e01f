/*
 * Removes detected relationships that are already present in a pipeline. Each detected
 * relationship is first turned into a domain relationship state. Relationships that cannot be
 * converted are dropped. The rest are kept only when no equivalent exists. Cube and flexible
 * relationships are checked with separate comparers, and flexible ones are hydrated against the
 * pipeline before comparison.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
    public class DetectedRelationshipComparer : IDetectedRelationshipComparer
    {
        private readonly IDetectedToDomainRelationshipCreator detectedToDomainRelationshipCreator;
        private readonly ICubeRelationshipComparer cubeRelationshipComparer;
        private readonly IFlexibleRelationshipComparer flexibleRelationshipComparer;

        public DetectedRelationshipComparer(IDetectedToDomainRelationshipCreator detectedToDomainRelationshipCreator,
            ICubeRelationshipComparer cubeRelationshipComparer, IFlexibleRelationshipComparer flexibleRelationshipComparer)
        {
            this.detectedToDomainRelationshipCreator = detectedToDomainRelationshipCreator;
            this.cubeRelationshipComparer = cubeRelationshipComparer;
            this.flexibleRelationshipComparer = flexibleRelationshipComparer;
        }

        public IReadOnlyList<IDetectedRelationship> FilterExisting(IPipeline pipeline, IEnumerable<IDetectedRelationship> relationships)
        {
            // Keeps a relationship only if the creator returns a non-null state and no equivalent
            // is already in the pipeline. Despite its name, this variable holds the new
            // relationships.
            var exists = relationships
                .Where(r => detectedToDomainRelationshipCreator.CreateRelationship(r) is { } relationship
                            && !IsExistingRelationship(pipeline, relationship));
            // Materialises the list so the creator and comparers run once per relationship.
            return exists.ToList();
        }

        private bool IsExistingRelationship(IPipeline pipeline, IRelationshipState relationship)
        {
            // Dispatches to the cube or flexible overload, depending on the kind of state.
            return relationship.Match(cube => IsExistingRelationship(pipeline, cube), flex => IsExistingRelationship(pipeline, flex));
        }

        private bool IsExistingRelationship(IPipeline pipeline, ICubeRelationshipState relationship)
        {
            var equivalentRelationship = cubeRelationshipComparer.FindEquivalent(pipeline, relationship);
            return equivalentRelationship is not null;
        }

        private bool IsExistingRelationship(IPipeline pipeline, IFlexibleRelationshipState relationshipState)
        {
            // The flexible state must be hydrated against the pipeline before FindEquivalent can
            // compare it.
            var relationship = flexibleRelationshipComparer.HydrateRelationship(pipeline, relationshipState);
            var equivalentRelationship = flexibleRelationshipComparer.FindEquivalent(pipeline, relationship);
            return equivalentRelationship is not null;
        }
    }
}
