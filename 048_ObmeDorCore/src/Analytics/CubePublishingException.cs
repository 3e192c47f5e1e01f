using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Exceptions;

namespace ObmeDor.Core.Analytics
{
    /// <summary>
    /// Represents an exception that occurs during cube publishing operations.
    /// </summary>
    public class CubePublishingException : HumanReadableException
    {
        /// <summary>
        /// Gets a value indicating whether this exception is retryable.
        /// </summary>
        public bool IsRetryable => IsRetryableMessage(Message);

        /// <summary>
        /// Gets the delay to wait before retrying the operation.
        /// </summary>
        public TimeSpan RetryDelay
        {
            get
            {
                // A non-retryable message always gets zero delay, even when a caller reads
                // RetryDelay without first checking IsRetryable.
                if (!IsRetryable) return TimeSpan.Zero;
                // The first matching entry in list order wins, so a message holding two known
                // texts gets the delay of the earlier entry.
                return RetryableMessages.FirstOrDefault(tuple => Message.Contains(tuple.message)).waitTime;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CubePublishingException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public CubePublishingException(string message) : base(message)
        {
        }

        private static bool IsRetryableMessage(string message)
        {
            // Matching is an ordinal, case-sensitive substring test, so wrapped or prefixed driver
            // messages still count as retryable.
            return RetryableMessages.Any(tuple => message.Contains(tuple.message));
        }

        private static readonly TimeSpan DefaultDelay = TimeSpan.FromSeconds(10);

        /// <summary>
        /// The list order decides the delay chosen by RetryDelay.
        /// </summary>
        private static readonly List<(string message, TimeSpan waitTime)> RetryableMessages = new()
        {
            ("The specified network name is no longer available", DefaultDelay),
            ("The semaphore timeout period has expired", DefaultDelay),
            ("An existing connection was forcibly closed by the remote host", TimeSpan.FromMinutes(5)),
            ("A severe error occurred on the current command.  The results, if any, should be discarded.", TimeSpan.FromMinutes(5))
        };
    }
}
