/*
 * Builds the JSON data for the portal banner about the signed-in user, the current organization
 * and the application. Both actions read the same injected services. Index fills the flat
 * LegacyBannerViewModel, mostly from FormattedUserDetails. Info assembles a BannerUserModel from
 * the current user, the organization, the role mapping and the culture. Both actions call
 * CanChangeRunAsUser, so the run-as rule is the same in both payloads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;

using NodaTime;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Cultures;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
  [TypeScriptService]
  public class BannerController : Controller
  {
    private readonly FormattedUserDetails _formattedUserDetails;
    private readonly IFormattedApplicationInformation _applicationInfo;
    private readonly IUrlResolver _urlResolver;
    private readonly IUserProvider _userProvider;
    private readonly ISecurityService _securityService;
    private readonly IOrganization _organization;
    private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
    private readonly IPolicyMappingHelper _policyMappingHelper;
    private readonly ICultureProvider _cultureProvider;

    public BannerController(
      FormattedUserDetails formattedUserDetails,
      IFormattedApplicationInformation applicationInfo,
      IUrlResolver urlResolver,
      IUserProvider user,
      ISecurityService securityService,
      IOrganization organization,
      ILicensedFeaturesProvider licensedFeaturesProvider,
      IPolicyMappingHelper policyMappingHelper,
      ICultureProvider cultureProvider)
    {
      _formattedUserDetails = formattedUserDetails;
      _applicationInfo = applicationInfo;
      _urlResolver = urlResolver;
      _userProvider = user;
      _securityService = securityService;
      _organization = organization;
      _licensedFeaturesProvider = licensedFeaturesProvider;
      _policyMappingHelper = policyMappingHelper;
      _cultureProvider = cultureProvider;
    }

    /// <summary>
    /// Each value is read when the request runs; isSupportUser becomes false when the user provider
    /// has no current user.
    /// </summary>
    [PelvazoRoute("Banner", OrganizationRoute = true)]
    public JsonNetResult<LegacyBannerViewModel> Index() =>
      JsonNetResult.Create(new LegacyBannerViewModel
      {
        jewelUrl = _urlResolver.Action("LogoLightBackground", "Branding"),
        jewelTooltip = _applicationInfo.ToString(),
        userName = _formattedUserDetails.Name,
        userRoles = _formattedUserDetails.Roles,
        runAsName = _formattedUserDetails.RunAsName,
        isRunAsUserValid = _formattedUserDetails.IsRunAsUserValid,
        canChangeRunAsUser = CanChangeRunAsUser(),
        userNameTooltip = _formattedUserDetails.ToString(),
        isGuestUser = _formattedUserDetails.IsGuestUser,
        displayId = _formattedUserDetails.DisplayId,
        isSupportUser = _userProvider.User?.IsSupport ?? false,
        workingDate = _formattedUserDetails.WorkingDate
      });

    public JsonNetResult<BannerUserModel> Info()
    {
      // Info reads _userProvider.User several times without a null check, so it expects an
      // authenticated user to be present.
      var name = _userProvider.User.Name;
      var displayId = _userProvider.User.DisplayId;
      // Prefers ActiveEmail and falls back to Email only when ActiveEmail is null.
      var email = _userProvider.User.ActiveEmail ?? _userProvider.User.Email;
      // Unlike IsAdmin, which reads the raw roles, this uses the localized role list that the
      // client displays.
      var roles = _policyMappingHelper.LocalizedGlobalAndOrgRoles(_userProvider.User, _organization);
      var org = _organization.Name.Value;
      var culture = new CultureModel(_cultureProvider.ContentCulture);
      // A run-as user, when present, becomes a model whose IsValid is always true here; otherwise
      // OrNull leaves runAs null.
      var runAs = _userProvider.User.Profile.RunAsUser.Maybe(runAsUser => new RunAsUserModel(runAsUser.Name, true)).OrNull();
      var canChangeRunAsUser = CanChangeRunAsUser();
      var isGuest = _userProvider.User.IsGuest;
      var isSupport = _userProvider.User.IsSupport;
      var isAdmin = IsAdmin();

      // The override is read only when the user has a profile; the options are looked up per
      // organization id, so each organization can hold its own date.
      var workingDateOverride = 
        (_userProvider.User.HasProfile ? _userProvider.User.Profile.GetOptions(_organization.Id).CurrentDateOverride : null);

      // LocalDate.FromDateTime keeps only the calendar date and drops the time of day; with no
      // override, WorkingDate stays null rather than defaulting to today.
      var workingDate = workingDateOverride.HasValue
        ? NodaTime.LocalDate.FromDateTime(workingDateOverride.GetValueOrDefault())
        : (NodaTime.LocalDate?)null;


      // The arguments are positional and must follow the parameter order of the BannerUserModel
      // record.
      return JsonNetResult.Create(new BannerUserModel(
        name,
        displayId,
        email,
        roles,
        org,
        culture,
        runAs,
        canChangeRunAsUser,
        isGuest,
        isSupport,
        isAdmin,
        workingDate
        ));
    }

    /// <summary>
    /// A user counts as admin when any one of three checks passes: a built-in admin role in the
    /// organization, the global system administrator role, or the support flag.
    /// </summary>
    private bool IsAdmin()
    {
      // ToList enumerates the roles once, so the two Any checks below do not query the helper
      // twice.
      var roles = _policyMappingHelper.GlobalAndOrgRoles(_userProvider.User, _organization).ToList();
      bool isOrgAdmin = roles.Any(r => r.IsBuiltInAdminRole);
      // Both the Global flag and the id must match, so an organization role that reuses that id
      // does not count.
      bool isGlobalAdmin = roles.Any(r => r.Global && r.Id == DefaultRoles.SystemAdministratorRoleGuid);
      bool isSupport = _userProvider.User.IsSupport;
      return isOrgAdmin || isGlobalAdmin || isSupport;
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so the license is checked only after the ImpersonateUser
    /// permission passes; both must be true.
    /// </summary>
    private bool CanChangeRunAsUser() =>
      _securityService.CanPerform(_organization, OrganizationPermissionAction.ImpersonateUser, _userProvider.User) &&
      _licensedFeaturesProvider.IsLicensed("Feature.Reporting");

    public JsonNetResult<bool> IsFreeTrialsLicense()
        => JsonNetResult.Create( _licensedFeaturesProvider.IsLicensed("Feature.FreeTrial"));
  }


  /// <summary>
  /// Index populates this model; unlike BannerUserModel, it carries workingDate as a string and
  /// userRoles as a single string.
  /// </summary>
  [UsedInTypeScript]
  public class LegacyBannerViewModel
  {
    public string jewelUrl
    {
      get;
      set;
    }

    public string jewelTooltip
    {
      get;
      set;
    }

    public string userName
    {
      get;
      set;
    }

    public string runAsName
    {
      get;
      set;
    }

    public string userRoles
    {
      get;
      set;
    }

    public string displayId
    {
      get;
      set;
    }

    public string userNameTooltip
    {
      get;
      set;
    }

    public bool isGuestUser
    {
      get;
      set;
    }

    public bool isSupportUser
    {
      get;
      set;
    }
    public string workingDate
    {
      get;
      set;
    }

    public bool isRunAsUserValid
    {
      get;
      set;
    }

    public bool canChangeRunAsUser
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Built only by Info; LocalDate? keeps WorkingDate null when no override exists.
  /// </summary>
  [UsedInTypeScript]
  public record BannerUserModel(
    string Name,
    string DisplayId,
    string Email,
    IEnumerable<string> Roles,
    string Organization,
    CultureModel Culture,
    RunAsUserModel RunAs,
    bool CanChangeRunAsUser,
    bool IsGuest,
    bool IsSupport,
    bool IsAdmin,
    LocalDate? WorkingDate);

  [UsedInTypeScript]
  public record RunAsUserModel(string Name, bool IsValid);
}
