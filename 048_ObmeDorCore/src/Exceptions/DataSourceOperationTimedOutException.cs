/*
 * Wraps a task timeout as a data source exception and reuses the timeout's message.
 */
using Pelvazo.Threading;

namespace ObmeDor.Core.Exceptions;

public class DataSourceOperationTimedOutException : DataSourceException
{
    public DataSourceOperationTimedOutException(TaskTimedOutException exception) : base(exception)
    {
    }
}
