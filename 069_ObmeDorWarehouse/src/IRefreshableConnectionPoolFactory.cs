/*
 * Factory whose one method returns a new refreshable connection pool.
 */
namespace ObmeDor.Warehouse
{
    public interface IRefreshableConnectionPoolFactory
    {
        IRefreshableConnectionPool CreateConnectionPool();
    }
}
