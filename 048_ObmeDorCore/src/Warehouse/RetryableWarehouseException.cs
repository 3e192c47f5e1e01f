/*
 * Marks a warehouse failure as retryable; the wrapped cause's message becomes its own.
 */
using System;

namespace ObmeDor.Core.Warehouse
{
    public class RetryableWarehouseException : WarehouseException
    {
        public RetryableWarehouseException(Exception innerException) : base(innerException)
        {
        }
    }
}
