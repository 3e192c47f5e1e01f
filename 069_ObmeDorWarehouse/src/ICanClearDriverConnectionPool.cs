/*
 * Contract with a single parameterless, void operation, ClearDriverPool.
 */
namespace ObmeDor.Warehouse
{
    public interface ICanClearDriverConnectionPool
    {
        void ClearDriverPool();
    }
}
