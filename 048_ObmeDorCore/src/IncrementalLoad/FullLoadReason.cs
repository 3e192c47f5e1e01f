/*
 * Holds a full-load reason code with its text arguments. ReasonText is built again on each read by
 * localizing the code with those arguments.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.IncrementalLoad
{
    public class FullLoadReason : IFullLoadReason
    {
        private readonly string[] _reasonTextArgs;

        public FullLoadReason(FullLoadReasonCode reasonCode, params string[] reasonTextArgs)
        {
            // The array passed in is kept as given and is exposed directly as ReasonTextArgs.
            _reasonTextArgs = reasonTextArgs;
            ReasonCode = reasonCode;
        }

        public FullLoadReasonCode ReasonCode { get; set; }

        public IReadOnlyList<string> ReasonTextArgs => _reasonTextArgs;

        public string ReasonText => ReasonCode.GetLocalized(_reasonTextArgs);
    }
}
