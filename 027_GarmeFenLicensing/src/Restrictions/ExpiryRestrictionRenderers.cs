using System;
using Pelvazo.Attributes;
using GalveDor.Core;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Licensing.LicenseRestrictions;

namespace GarmeFen.Licensing.Restrictions
{
    /// <summary>
    /// A licence with an expiry date is met up to the end of that day.
    /// </summary>
    [ImplementationFor(typeof(ExpiryRestriction))]
    public class ExpiryRestrictionRenderer : RestrictionRenderer<ExpiryRestriction>
    {
        protected override bool RestrictionSatisfied(ExpiryRestriction restriction, IAccessPoint accessPoint)
        {
            restriction.FailureReason = string.Empty;
            if (DateTime.Now.Date <= restriction.ExpiryDate.Date)
                return true;

            restriction.FailureReason = PelvazoLicensing.Failure_ExpiryRestriction;
            return false;
        }
    }

    /// <summary>
    /// A time-limited licence is met from its start date up to the end of its expiry date.
    /// </summary>
    [ImplementationFor(typeof(TimeRestriction))]
    public class TimeRestrictionRenderer : RestrictionRenderer<TimeRestriction>
    {
        protected override bool RestrictionSatisfied(TimeRestriction restriction, IAccessPoint accessPoint)
        {
            restriction.FailureReason = string.Empty;
            var today = DateTime.Now.Date;
            if (restriction.StartDate.Date <= today && today <= restriction.ExpiryDate.Date)
                return true;

            restriction.FailureReason = PelvazoLicensing.Failure_DateTimeRestriction;
            return false;
        }
    }

    /// <summary>
    /// Stands for a version restriction the licence lacks, so it is never met.
    /// </summary>
    [ImplementationFor(typeof(MissingVersionRestriction))]
    public class MissingVersionRestrictionRenderer : RestrictionRenderer<MissingVersionRestriction>
    {
        protected override bool RestrictionSatisfied(MissingVersionRestriction restriction, IAccessPoint accessPoint)
        {
            restriction.FailureReason = PelvazoLicensing.Failure_MissingRestriction;
            return false;
        }
    }

    /// <summary>
    /// The issuer marked the licence as failed; its reason is the issuing failure reason.
    /// </summary>
    [ImplementationFor(typeof(IssuingFailureRestriction))]
    public class IssuingFailureRestrictionRenderer : RestrictionRenderer<IssuingFailureRestriction>
    {
        protected override bool RestrictionSatisfied(IssuingFailureRestriction restriction, IAccessPoint accessPoint)
        {
            return false;
        }
    }
}
