using System;

namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// Exception thrown when a Power BI API call fails.
    /// </summary>
    public class PowerBiApiException : Exception
    {
        /// <summary>
        /// Creates a new <see cref="PowerBiApiException"/> instance.
        /// </summary>
        public PowerBiApiException(string message) : base(message)
        { }
    }
}
