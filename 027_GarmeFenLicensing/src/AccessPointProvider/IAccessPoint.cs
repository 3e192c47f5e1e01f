using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Licensing.AccessPointProvider
{
    /// <summary>
    /// What the licence checks measure on the running installation: user, viewer and data source
    /// counts. The portal supplies the implementation.
    /// </summary>
    public interface IAccessPoint
    {
        int DesignerCount(string[] excludedEmails);

        bool DesignerCountExceeds(int designerCount, string[] excludedEmails);

        int ConsumerCount(string[] excludedEmails);

        bool ConsumerCountExceeds(int consumerCount, string[] excludedEmails);

        int PartnerCount(string[] excludedEmails);

        bool PartnerCountExceeds(int partnerCount, string[] excludedEmails);

        UsersCount GetUsersCount(string[] excludedEmails);

        bool DoesUsersCountExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper);

        bool DesignersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper);

        bool ConsumersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper);

        int GetDataSourceCount();

        bool DataSourceQuotaExceeded(int limit);

        bool DataSourceQuotaReached(int limit);

        bool LicenseHasNoExpiryDateButNotUpdatedForTooLong(ILicenseWrapper licenseWrapper);

        /// <summary>
        /// Users counted against a legacy licence's user limit.
        /// </summary>
        int UserCount(string[] excludedEmails);

        bool UserCountExceeds(int userCount, string[] excludedEmails);

        /// <summary>
        /// Whether a user with this email would be counted against the user limit.
        /// </summary>
        bool ShouldCountUserEmail(string email, string[] excludedEmails);

        int ViewerCount { get; }
    }

    /// <summary>
    /// Designers and consumers counted against a licence.
    /// </summary>
    public class UsersCount
    {
        public UsersCount(int designersCount, int consumersCount)
        {
            DesignersCount = designersCount;
            ConsumersCount = consumersCount;
        }

        public int DesignersCount { get; }

        public int ConsumersCount { get; }

        public int Total => DesignersCount + ConsumersCount;
    }

    public interface IAccessPointProvider
    {
        IAccessPoint GetAccessPoint();
    }
}
