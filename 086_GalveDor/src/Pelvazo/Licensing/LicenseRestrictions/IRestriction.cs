/*
 * Restriction contract with a title, details and a settable failure reason, plus a separate
 * contract that exposes an expiry date.
 */
using System;

namespace Pelvazo.Licensing.LicenseRestrictions
{
    public interface IRestriction
    {
        string Title { get; }

        string InternalDetails { get; }

        string FailureReason { get; set; }
    }

    public interface ITimeRestriction
    {
        DateTime ExpiryDate { get; }
    }
}
