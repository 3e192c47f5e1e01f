/*
 * An MDX query with a cache key that reads and writes its own cached result.
 */
namespace GarmeFen.Resources.Olap.Mdx
{
    public interface ICacheableMdx<TResult> : IMdx<TResult>, ICacheable where TResult : class
    {
        TResult GetResultFromCache();
        void InsertIntoCache(TResult result);
    }
}
