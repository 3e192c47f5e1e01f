/*
 * Describes and checks a user-count license limit against an access point. Details builds a usage
 * message unless the limit is unlimited. RestrictionSatisfied passes when the limit is unlimited
 * or when the access point's user count, leaving out excluded emails, does not exceed it, and it
 * writes a failure reason onto the restriction either way.
 */
using Pelvazo.Attributes;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Licensing;
using Pelvazo.Licensing.LicenseRestrictions.GarmeFen;
using Pelvazo.Text;

namespace GarmeFen.Licensing.Restrictions
{
    [ImplementationFor(typeof(UserCountRestriction))]
    public class UserCountRestrictionRenderer : RestrictionRenderer<UserCountRestriction>
    {
        public override string Details(UserCountRestriction restriction, IAccessPoint accessPoint)
        {
            if (!restriction.UserCount.IsUnlimited())
            {
                return CreateDetailMessage(restriction, accessPoint);
            }

            return restriction.InternalDetails;
        }

        private static string CreateDetailMessage(UserCountRestriction restriction, IAccessPoint accessPoint)
        {
            var currentCount = accessPoint.UserCount(restriction.ExcludedEmails);

            // The excluded-emails wording is used only when the list is non-empty; a null or empty
            // list falls back to the plain message.
            if (restriction.ExcludedEmails == null || restriction.ExcludedEmails.Length == 0)
            {
                return PelvazoLicensingText.Details_UserCountRestrictionInUse.FormatWith(currentCount, restriction.UserCount);
            }

            return PelvazoLicensingText.Details_UserCountWithExcludedEmailsRestrictionInUse.FormatWith(currentCount,
                restriction.UserCount,
                restriction.ExcludedEmails.Join(", "));
        }

        protected override bool RestrictionSatisfied(UserCountRestriction restriction, IAccessPoint accessPoint)
        {
            if (accessPoint == null)
            {
                restriction.FailureReason = PelvazoLicensingText.Failure_NoAccessPoint;
                return false;
            }

            // The reason is cleared before checking, so a stale reason from an earlier failure
            // does not survive a pass.
            restriction.FailureReason = string.Empty;

            var isSatisfied = !(!restriction.UserCount.IsUnlimited() && accessPoint.UserCountExceeds(restriction.UserCount, restriction.ExcludedEmails));

            if (!isSatisfied)
            {
                // For example, a limit of 10 with 12 counted users gives the failure text
                // formatted with 10 and 12; the access point is queried again for the count here.
                restriction.FailureReason = PelvazoLicensingText.Failure_UserCountRestriction.FormatWith(restriction.UserCount, accessPoint.UserCount(restriction.ExcludedEmails));
            }

            return isSatisfied;
        }
    }
}
