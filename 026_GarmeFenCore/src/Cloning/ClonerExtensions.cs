/*
 * Clones through any ICloner and casts the result back to the caller's static type.
 */
namespace GarmeFen.Core.Cloning
{
    public static class ClonerExtensions
    {
        public static T TypedClone<T>(this ICloner cloner, T source)
        {
            return (T)cloner.Clone(source);
        }
    }
}
