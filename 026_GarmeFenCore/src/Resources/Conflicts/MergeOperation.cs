/*
 * Immutable record that pairs an existing resource with an incoming one and the resolution for
 * merging them; the constructor stores the values unchecked, so nulls pass through.
 */
namespace GarmeFen.Core.Resources.Conflicts
{
    public class MergeOperation
    {
        public MergeOperation(Resource existing, Resource incoming, MergeResolution resolution)
        {
            Existing = existing;
            Incoming = incoming;
            Resolution = resolution;
        }

        public Resource Existing { get; }

        public Resource Incoming { get; }

        public MergeResolution Resolution { get; }
    }
}
