/*
 * Visitor over last-known relationship states, with one Visit overload per state type, each
 * returning T.
 */
namespace ObmeDor.SerializationModel
{
    public interface ISLastKnownRelationshipStateVisitor<T>
    {
        T Visit(SLastKnownCubeRelationshipState state);

        T Visit(SLastKnownFlexibleRelationshipState state);
    }
}
