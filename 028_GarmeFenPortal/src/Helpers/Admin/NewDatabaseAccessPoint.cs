/*
 * An access point that describes an empty database to the licensing code. Every count is zero, and
 * every exceeds, quota, restriction or staleness check returns false, so a license can be read and
 * shown before the client has any users or data sources. GetLicenseInfoForNew in the admin license
 * presenter passes one to both the license service and the client license info builder.
 */
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Portal.Helpers.Admin
{
    internal class NewDatabaseAccessPoint : IAccessPoint
    {
        public int DesignerCount(string[] excludedEmails)
        {
            return 0;
        }

        /// <summary>
        /// This returns false for any designerCount, including zero or negative values, so no limit
        /// is ever reported as exceeded.
        /// </summary>
        public bool DesignerCountExceeds(int designerCount, string[] excludedEmails)
        {
            return false;
        }

        public int ConsumerCount(string[] excludedEmails)
        {
            return 0;
        }

        public bool ConsumerCountExceeds(int consumerCount, string[] excludedEmails)
        {
            return false;
        }

        public int PartnerCount(string[] excludedEmails)
        {
            return 0;
        }

        public bool PartnerCountExceeds(int partnerCount, string[] excludedEmails)
        {
            return false;
        }

        /// <summary>
        /// Both parts of the count are zero, matching DesignerCount and ConsumerCount above.
        /// </summary>
        public UsersCount GetUsersCount(string[] excludedEmails)
        {
            return new UsersCount(0,0);
        }

        public bool DoesUsersCountExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper)
        {
            return false;
        }

        public bool DesignersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper)
        {
            return false;
        }

        public bool ConsumersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper)
        {
            return false;
        }

        public int GetDataSourceCount()
        {
            return 0;
        }

        public bool DataSourceQuotaExceeded(int limit)
        {
            return false;
        }

        /// <summary>
        /// This returns false even for a limit of 0, although the data source count (0) would equal
        /// that limit.
        /// </summary>
        public bool DataSourceQuotaReached(int limit)
        {
            return false;
        }

        /// <summary>
        /// A license without an expiry date is never flagged as stale here.
        /// </summary>
        public bool LicenseHasNoExpiryDateButNotUpdatedForTooLong(ILicenseWrapper licenseWrapper)
        {
            return false;
        }

        public int UserCount(string[] excludedEmails)
        {
            return 0;
        }

        public bool UserCountExceeds(int userCount, string[] excludedEmails)
        {
            return false;
        }

        /// <summary>
        /// The same e-mail rule as an existing organization's (the licence's excluded patterns).
        /// </summary>
        public bool ShouldCountUserEmail(string email, string[] excludedEmails)
        {
            // This is the only member whose answer is not fixed. It comes from a
            // LicenseUserTypeProvider that is created on each call.
            return new GarmeFen.Core.Licensing.LicenseUserTypeProvider().ShouldCountUserEmail(email, excludedEmails);
        }

        /// <summary>
        /// The viewer count is also zero, exposed as a property rather than a method.
        /// </summary>
        public int ViewerCount => 0;
    }
}
