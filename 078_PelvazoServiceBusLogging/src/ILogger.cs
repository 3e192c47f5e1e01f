using System;

namespace Pelvazo.ServiceBus.Logging
{
    /// <summary>
    /// The log the bus writes to; hosts adapt their own logger to it, one method per level.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// A logger that adds the property to every entry it writes.
        /// </summary>
        ILogger ForContext(string propertyName, object value, bool destructureObjects = false);

        void Verbose(string messageTemplate, params object[] propertyValues);
        void Verbose(Exception exception, string messageTemplate, params object[] propertyValues);
        void Debug(string messageTemplate, params object[] propertyValues);
        void Debug(Exception exception, string messageTemplate, params object[] propertyValues);
        void Information(string messageTemplate, params object[] propertyValues);
        void Information(Exception exception, string messageTemplate, params object[] propertyValues);
        void Warning(string messageTemplate, params object[] propertyValues);
        void Warning(Exception exception, string messageTemplate, params object[] propertyValues);
        void Error(string messageTemplate, params object[] propertyValues);
        void Error(Exception exception, string messageTemplate, params object[] propertyValues);
        void Fatal(string messageTemplate, params object[] propertyValues);
        void Fatal(Exception exception, string messageTemplate, params object[] propertyValues);
    }
}
