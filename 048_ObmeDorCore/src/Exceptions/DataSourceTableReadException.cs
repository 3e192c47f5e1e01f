/*
 * Table-read data source exception whose settable flags mark the failure as critical, transient or
 * both.
 */
namespace ObmeDor.Core.Exceptions
{
    public class DataSourceTableReadException : DataSourceException
    {
        public DataSourceTableReadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public bool CriticalError { get; set; }

        public bool TransientError { get; set; }
    }
}
