using System;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// An exception thrown when the current application has no current identity
    /// available to consumers.
    /// </summary>
    public class CurrentIdentityNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a instance.
        /// </summary>
        /// <param name="message">The error message.</param>
        protected CurrentIdentityNotFoundException(string message)
            : base(message)
        {
        }
    }
}
