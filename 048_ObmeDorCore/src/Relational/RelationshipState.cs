/*
 * Constructs relationship state with detection details on top of the identity, name and primary
 * key reference set by the three-argument constructor it chains to.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.Relational
{
    public abstract partial class RelationshipState : IRelationshipState
    {
        protected RelationshipState(RelationshipId id, 
                                    LocalizableString name,
                                    IPipelineReferenceState primaryKey,
                                    RelationshipOrigin detectionOrigin,
                                    double detectionScore,
                                    LocalizableString description)
            : this(id, name, primaryKey)
        {
            DetectionOrigin = detectionOrigin;
            DetectionScore = detectionScore;
            // A null description becomes an empty LocalizableString, and since Description has no
            // setter, this constructor never leaves it null.
            Description = description ?? new LocalizableString();
        }
        public RelationshipId Id { get; }
        public IPipelineReferenceState PrimaryKeyReferenceState { get; set; }
        public RelationshipOrigin DetectionOrigin { get; set; }
        public double DetectionScore { get; set; }
        public LocalizableString Name { get; set; }
        public LocalizableString Description { get; }
    }
}
