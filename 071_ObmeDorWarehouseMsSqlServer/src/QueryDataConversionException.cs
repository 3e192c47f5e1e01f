using System;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Thrown when SQL Server fails to convert a value while running a warehouse query (written from
    /// MsSqlServerWarehouseExceptionHandlingStrategy); the SQL error it wraps is reported as the base class reports a
    /// SqlException.
    /// </summary>
    public class QueryDataConversionException : WarehouseException
    {
        public QueryDataConversionException(Exception exception)
            : base(exception)
        {
        }
    }
}
