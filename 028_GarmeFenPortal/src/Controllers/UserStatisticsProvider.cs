/*
 * Gathers user counts for the licensed limits. GetUserStatistics reads the license once and passes
 * it to each helper, so all four figures come from the same license. The total users count is
 * always queried. Partner, designer and consumer counts are queried only when the license sets
 * that limit, and stay null otherwise. Every query gets the license's excluded emails as a fresh
 * array.
 */
using System.Linq;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Portal.Controllers;

public class UserStatisticsProvider : IUserStatisticsProvider
{
    private readonly IAccessPoint _accessPoint;
    private readonly ILicenseStore _licenseStore;

    public UserStatisticsProvider(IAccessPoint accessPoint, ILicenseStore licenseStore)
    {
        _accessPoint = accessPoint;
        _licenseStore = licenseStore;
    }

    public UserStatistics GetUserStatistics()
    {
        var licenseWrapper = _licenseStore.GetLicense();

        return new UserStatistics(RestrictedPartnerCount(licenseWrapper),
                                  GetUsersCount(licenseWrapper),
                                  RestrictedDesignerCount(licenseWrapper),
                                  RestrictedConsumerCount(licenseWrapper));
    }

    /// <summary>
    /// If PartnersCount is null, the access point is not called and null is returned. If it holds
    /// any value, even 0, the result comes from PartnerCount and not from the license figure.
    /// </summary>
    private int? RestrictedPartnerCount(ILicenseWrapper licenseWrapper)
        => licenseWrapper.PartnersCount == null
               ? null
               : _accessPoint.PartnerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());

    private UsersCount GetUsersCount(ILicenseWrapper licenseWrapper)
        => _accessPoint.GetUsersCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());

    private int? RestrictedDesignerCount(ILicenseWrapper licenseWrapper)
        => licenseWrapper.DesignersCount == null
               ? null
               : _accessPoint.DesignerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());

    private int? RestrictedConsumerCount(ILicenseWrapper licenseWrapper)
        => licenseWrapper.ConsumersCount == null
               ? null
               : _accessPoint.ConsumerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());
}

public record UserStatistics(int? PartnersCount,
                             UsersCount UsersCount,
                             int? DesignersCount,
                             int? ConsumersCount);
