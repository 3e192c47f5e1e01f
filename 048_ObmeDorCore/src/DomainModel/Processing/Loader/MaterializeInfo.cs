/*
 * Holds the row count and duration of one copy. Update replaces both values together, and both
 * start at zero.
 */
using System;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public class MaterializeInfo
    {
        public long RowsCopied { get; private set; }

        public TimeSpan TimeTaken { get; private set; }

        public void Update(
            long rowsCopied,
            TimeSpan timeTaken)
        {
            RowsCopied = rowsCopied;
            TimeTaken = timeTaken;
        }
    }
}
