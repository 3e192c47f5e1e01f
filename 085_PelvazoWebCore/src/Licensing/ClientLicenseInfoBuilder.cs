/*
 * Builds the license summary the client sees for one access point. Build passes the wrapper's
 * Match a handler for each license kind. A real license is checked by the validator and the
 * features tester, described by the failure renderer, and given one restriction entry per detail
 * provider. An always-licensed license gets a fixed result that is fully licensed. Both paths put
 * the injected client GUID in LicenseKey. The class is registered as a single instance, so its
 * injected collaborators serve every caller.
 */
namespace Pelvazo.Web.Core.Licensing;

using System.Collections.Generic;
using System.Linq;
using global::Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;

[SingleInstance(As = [typeof(IClientLicenseInfoBuilder)])]
public class ClientLicenseInfoBuilder: IClientLicenseInfoBuilder {
  private readonly ILicensedFeaturesTester                 licensedFeaturesTester;
  private readonly ILicenseFailureDetailsRenderer          licenseFailureDetailsRenderer;
  private readonly ClientGuid                              clientGuid;
  private readonly IEnumerable<ILicenseComponentDetailProvider> licenseComponentDetailProviders;
  private readonly ILicenseValidator                  licenseValidator;

  public ClientLicenseInfoBuilder(
    ILicensedFeaturesTester                      licensedFeaturesTester,
    ILicenseFailureDetailsRenderer               licenseFailureDetailsRenderer,
    ClientGuid                                   clientGuid,
    IEnumerable<ILicenseComponentDetailProvider> licenseComponentDetailProviders,
    ILicenseValidator                            licenseValidator
  ) {
    this.licensedFeaturesTester             = licensedFeaturesTester;
    this.licenseFailureDetailsRenderer      = licenseFailureDetailsRenderer;
    this.clientGuid                         = clientGuid;
    this.licenseComponentDetailProviders = licenseComponentDetailProviders;
    this.licenseValidator                   = licenseValidator;
  }

  public ClientLicenseInfo Build(IAccessPoint accessPoint, ILicenseWrapper licenseWrapper) {
    // From the handler signatures, the lambda receives a LicenseWrapper and the method group
    // receives an AlwaysLicensedLicense.
    return licenseWrapper.Match(license => BuildLicenseInfo(accessPoint, license), BuildAlwaysLicensedLicenseInfo);
  }

  private ClientLicenseInfo BuildLicenseInfo(IAccessPoint accessPoint, LicenseWrapper licenseWrapper) {
    // Exists is true even for LicenseWrapper.NullLicense. FailureReason is left unset here, while
    // the always-licensed path sets it to empty. Guest access counts as licensed when the tester
    // allows TenantPermissionAction.Read.
    return new ClientLicenseInfo {
      Exists = true,
      IsLicensed = licenseValidator.IsLicensed(licenseWrapper, accessPoint),
      IsLicensedForGuestUser = licensedFeaturesTester.IsLicensed(TenantPermissionAction.Read, licenseWrapper),
      Error = BuildErrorMessage(accessPoint, licenseWrapper),
      Restrictions = BuildRestrictions(licenseWrapper, accessPoint),
      LicenseKey = clientGuid.Value
    };
  }

  private IReadOnlyCollection<ClientLicenseRestrictionInfo> BuildRestrictions(LicenseWrapper licenseWrapper, IAccessPoint accessPoint) {
    // For NullLicense the providers are never called, so Restrictions comes back empty.
    if (licenseWrapper == LicenseWrapper.NullLicense) {
      return new List<ClientLicenseRestrictionInfo>();
    }
    // Providers returning null are dropped, so with three providers and one null detail the list
    // holds two entries. ToList runs every provider once per call.
    return licenseComponentDetailProviders.Select(p => p.Detail(licenseWrapper, accessPoint)).NotNull().ToList();
  }

  private string BuildErrorMessage(IAccessPoint accessPoint, LicenseWrapper licenseWrapper) {
    return licenseFailureDetailsRenderer.BuildDetailedFailureMessage(licenseWrapper, accessPoint);
  }

  private ClientLicenseInfo BuildAlwaysLicensedLicenseInfo(AlwaysLicensedLicense alwaysLicensedLicense) {
    // Every field is fixed: there is no error or reason, everyone is licensed including guests,
    // and there are no restrictions.
    return new ClientLicenseInfo {
      Exists = true,
      Error = string.Empty,
      FailureReason = string.Empty,
      IsLicensed = true,
      IsLicensedForGuestUser = true,
      Restrictions = [],
      LicenseKey = clientGuid.Value
    };
  }
}
