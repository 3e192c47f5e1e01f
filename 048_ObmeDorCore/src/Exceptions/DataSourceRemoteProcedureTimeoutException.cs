/*
 * Exception for a data source proxy call that got no answer within the timeout. It puts the
 * timeout and proxy type in its message and also returns them as structured log properties.
 */
using Pelvazo.Logging;

namespace ObmeDor.Core.Exceptions
{
    public class DataSourceRemoteProcedureTimeoutException : Exception, ILoggableException
    {
        private readonly Type _proxyType;

        public DataSourceRemoteProcedureTimeoutException(TimeSpan proxyTimeout, Type proxyType, Exception innerException)
            : base($"The data source call on {proxyType.Name} did not answer within {proxyTimeout}.", innerException)
        {
            ProxyTimeout = proxyTimeout;
            _proxyType = proxyType;
        }

        public TimeSpan ProxyTimeout { get; }

        public LogProperties GetLogProperties()
        {
            var logProperties = new LogProperties();
            logProperties.Add("ProxyTimeout", ProxyTimeout);
            // The log gets FullName, while the message uses only the short Name.
            logProperties.Add("ProxyTypeName", _proxyType.FullName);
            return logProperties;
        }
    }
}
