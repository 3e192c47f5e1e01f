using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// The lost short constructor the detection constructor chains to (and the relationship states
    /// call): id, name and primary key; no detection details, an empty description.
    /// </summary>
    public abstract partial class RelationshipState
    {
        protected RelationshipState(RelationshipId id, LocalizableString name, IPipelineReferenceState primaryKey)
        {
            Id = id;
            Name = name;
            PrimaryKeyReferenceState = primaryKey;
            Description = new LocalizableString();
        }
    }
}
