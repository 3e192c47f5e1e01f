/*
 * Set component that states whether it can be referenced.
 */
namespace Pelvazo.Query.QueryParts
{
    public interface IReferenceableSetComponent : ISetComponent
    {
        bool CanBeReferenced { get; }
    }
}
