using Pelvazo.Olap.Adomd;

namespace GarmeFen.Resources.Olap.Mdx
{
    /// <summary>
    /// An Mdx that knows how to return the result of the query
    /// </summary>
    /// <typeparam name="TResult">The result type of the query (must be an interface or abstract class)</typeparam>
    public interface IMdx<out TResult> where TResult : class
    {
        string CommandText { get; }
        /// <summary>
        /// caller identifies who asked for the query.
        /// </summary>
        TResult GetResult(IAdomdQueryRunner queryRunner, string caller);
    }
}
