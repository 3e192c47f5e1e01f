/*
 * Anything that is identified in a cache by a string CacheKey.
 */
namespace GarmeFen.Resources.Olap.Mdx
{
    public interface ICacheable
    {
        string CacheKey { get; }
    }
}
