using System;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Thrown by a retryable operation runner that has given up; InnerException holds the failure.
    /// </summary>
    [Serializable]
    public class RetryableOperationFailedException : Exception
    {
        public RetryableOperationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
