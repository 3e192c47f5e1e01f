using System;

namespace Pelvazo.DataSource.Api.Common.Exceptions
{
    /// <summary>
    /// Thrown by a connector when reading a source table fails. The host recognises it by its type
    /// name after it crosses the process boundary and reads both flags from it: TransientError
    /// means a retry may succeed, CriticalError that the whole load must stop.
    /// </summary>
    public class DataSourceTableReadException : Exception
    {
        public DataSourceTableReadException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }

        public bool TransientError { get; set; }

        public bool CriticalError { get; set; }
    }
}
