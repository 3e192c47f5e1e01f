/*
 * One step of a lookup path, holding a relationship reference.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface ILookupPathPart
    {
        IRelationshipReference RelationshipReference { get; }
    }
}
