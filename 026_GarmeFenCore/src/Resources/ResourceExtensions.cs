/*
 * Casts an IResource to the concrete Resource class, throwing InvalidCastException for other
 * implementations.
 */
namespace GarmeFen.Core.Resources
{
    public static class ResourceExtensions
    {
        public static Resource Resource(this IResource resource) => 
            (Resource) resource;
    }
}
