using System;
using System.Collections.Generic;

namespace Pelvazo.Wamp
{
    /// <summary>
    /// Stands in on the client for an exception raised remotely, keeping its type name, message,
    /// stack trace and properties.
    /// </summary>
    public class DeserializedException : Exception
    {
        public string OriginalTypeFullName { get; }
        public string OriginalMessage { get; }
        /// <summary>
        /// Overridden so that the remote stack trace is reported instead of the local one.
        /// </summary>
        public override string StackTrace { get; }
        public IDictionary<string, string> Properties { get; }

        /// <summary>
        /// The message is the original one, so a chain of these reads like the remote chain.
        /// </summary>
        public DeserializedException(string originalTypeFullName, string originalMessage, string stackTrace,
            DeserializedException innerException, IDictionary<string, string> properties)
            : base(originalMessage, innerException)
        {
            OriginalTypeFullName = originalTypeFullName;
            OriginalMessage = originalMessage;
            StackTrace = stackTrace;
            Properties = properties;
        }
    }
}
