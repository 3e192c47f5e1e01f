/*
 * A full-load reason: its code, its reason text and the arguments for that text.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IFullLoadReason
    {
        string ReasonText { get; }

        FullLoadReasonCode ReasonCode { get; }

        IReadOnlyList<string> ReasonTextArgs { get; }
    }
}
