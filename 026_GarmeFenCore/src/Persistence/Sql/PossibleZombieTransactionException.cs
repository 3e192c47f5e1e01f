using System;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// An error representing a possible zombie transaction
    /// </summary>
    public class PossibleZombieTransactionException : InvalidOperationException
    {
        /// <summary>
        /// Deriving from InvalidOperationException lets existing handlers for that type still catch
        /// this, while the original error stays attached as the inner exception.
        /// </summary>
        public PossibleZombieTransactionException(InvalidOperationException innerException) :
            base("Failed to commit changes, possibly due to a zombie transaction", innerException)
        {
        }
    }
}
