/*
 * Hydrates blob data of the given Resource, returning nothing.
 */
namespace GarmeFen.Core.Resources
{
    public interface IBlobHydrator
    {
        void HydrateBlobData(Resource resource);
    }
}
