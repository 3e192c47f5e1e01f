/*
 * Stored form of a lookup path step, holding relationship reference state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface ILookupPathPartState
    {
        IRelationshipReferenceState RelationshipReference { get; }
    }
}
