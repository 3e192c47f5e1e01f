/*
 * Fetches welcome-page content from an API service and reshapes it into the portal's
 * WelcomeContent model for a TypeScript client. Content sends the tenant package, a fixed default
 * user type, the content culture name, the marketing version, the cloud flag and a feature level
 * string computed from licensing. A null reply raises WelcomeContentNotFoundException carrying the
 * same values. Static mappers then copy service categories and items field by field into portal
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Portal.Models.Welcome;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
public class WelcomeController : Controller
{
    private readonly IProductInformation product;
    private readonly ICultureProvider culture;
    private readonly IIsInCloudSetting isInCloudSetting;
    private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
    private readonly TenantPackage tenantPackage;
    private readonly Core.ApiService.IApiServiceClient apiService;

    public WelcomeController(IProductInformation product, ICultureProvider culture, IIsInCloudSetting isInCloudSetting, ILicensedFeaturesProvider licensedFeaturesProvider, TenantPackage tenantPackage, Core.ApiService.IApiServiceClient apiService)
    {
        this.product = product;
        this.culture = culture;
        this.isInCloudSetting = isInCloudSetting;
        this.licensedFeaturesProvider = licensedFeaturesProvider;
        this.tenantPackage = tenantPackage;
        this.apiService = apiService;
    }

    public async Task<JsonNetResult<WelcomeContent>> Content(CancellationToken cancellationToken)
    {
        var response = await apiService.WelcomeContent(
            tenantPackage.Value,
            UserType.Default.ToString(),
            culture.ContentCulture.Name,
            product.MarketingVersion,
            isInCloudSetting.Value,
            FeatureStack(),
            cancellationToken
        ).ConfigureAwait(false);

        // The exception repeats every request value and recomputes FeatureStack, so its message
        // names the exact configuration that had no content.
        if (response == null)
        {
            throw new WelcomeContentNotFoundException(tenantPackage.Value, UserType.Default, culture.ContentCulture.Name, product.MarketingVersion, isInCloudSetting.Value, FeatureStack());
        }

        return JsonNetResult.CreateForTypeScript(new WelcomeContent
        {
            Categories = Categories(response.categories),
            SecondaryCategories = Categories(response.secondaryCategories.EmptyIfNull())
        });
    }

    /// <summary>
    /// Picks a level by checking licences in order. A reporting licence gives All even if preview
    /// permission is also present, preview permission alone gives WarehouseCube, and neither gives
    /// Warehouse.
    /// </summary>
    private string FeatureStack()
    {
        if (licensedFeaturesProvider.IsLicensed("Feature.Reporting"))
        {
            return Features.All.ToString();
        }

        if (licensedFeaturesProvider.IsLicensed(ResourceDesignPermissionAction.Preview))
        {
            return Features.WarehouseCube.ToString();
        }

        return Features.Warehouse.ToString();
    }

    internal enum UserType
    {
        Default,
        FreeTrial
    }

    private static IEnumerable<WelcomeCategory> Categories(IEnumerable<WelcomeServiceCategory> categories)
    {
        // Select is deferred, so categories and their items are mapped only when the result is
        // enumerated, such as when the response is serialized.
        return categories.Select(category => new WelcomeCategory
        {
            Title = category.title,
            Items = category.items.Select(WelcomeItem)
        });
    }

    private static WelcomeItem WelcomeItem(WelcomeServiceItem item)
    {
        // Copies fields one to one, renaming image to ImageUrl.
        return new WelcomeItem
        {
            Title = item.title,
            Url = item.url,
            Description = item.description,
            ImageUrl = item.image
        };
    }
}

/// <summary>
/// Thrown by Content when the service returns null; the message lists every request value.
/// </summary>
class WelcomeContentNotFoundException : Exception
{
    public WelcomeContentNotFoundException(string package, WelcomeController.UserType user, string language, string version, bool isInCloud, string features)
        : base("No welcome content found for configuration = " +
               $"package: {package}, " +
               $"user: {user}, " +
               $"language: {language}, " +
               $"version: {version}, " +
               $"isInCloud: {isInCloud}, " +
               $"features: {features}")
    {
    }
}
