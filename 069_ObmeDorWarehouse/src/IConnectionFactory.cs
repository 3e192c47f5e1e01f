/*
 * Factory contract whose one method returns an opened DbConnection.
 */
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    public interface IConnectionFactory
    {
        DbConnection OpenConnection();
    }
}
