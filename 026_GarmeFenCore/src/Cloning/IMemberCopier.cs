/*
 * Contract that copies members from a source object onto an existing destination object.
 */
namespace GarmeFen.Core.Cloning
{
    public interface IMemberCopier
    {
        void Copy(object source, object destination);
    }
}
