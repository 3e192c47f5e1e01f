/*
 * Supplies the warehouse-size entry of the license restriction details, showing the licensed size
 * in megabytes next to the storage currently consumed across all models. A license without a
 * warehouse size gets no entry. No failure detail is ever given.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Licensing;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Web.Core.Licensing;

namespace ObmeDor.UI.DataLimits;

[SingleInstance(As = [typeof(ILicenseComponentDetailProvider)])]
public class WarehouseSizeDetailProvider : ILicenseComponentDetailProvider
{
    private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;

    public WarehouseSizeDetailProvider(IAllModelsLimitInfoManager allModelsLimitInfoManager)
    {
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
    }

    public ClientLicenseRestrictionInfo? Detail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
    {
        // Returning null leaves the warehouse-size restriction out of the details.
        if (!licenseWrapper.WarehouseSizeMb.HasValue)
        {
            return null;
        }

        // The cast happens before the division, and integer division drops fractions. For example,
        // 2,560 KB gives 2 MB and 1,000 KB gives 0 MB.
        var consumedMb = (long)allModelsLimitInfoManager.TotalConsumedKb / 1024;

        // The licensed size fills the first placeholder and the consumed megabytes fill the
        // second. The same text is used as the tooltip.
        var details = string.Format(LicensingText.Details_WarehouseSizeRestriction, licenseWrapper.WarehouseSizeMb, consumedMb);

        return new ClientLicenseRestrictionInfo
        {
            RestrictionType = LicensingText.Title_WarehouseStorage,
            Details = details,
            Tooltip = details
        };
    }

    public string? FailureDetail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint) => null;
}
