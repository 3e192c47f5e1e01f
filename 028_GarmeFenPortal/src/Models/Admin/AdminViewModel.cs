/*
 * Gathers the admin page's view data from injected services into one object. AdminViewModelBuilder
 * keeps its nine dependencies from construction, and each call to Build reads their current values
 * into a new AdminViewModel. The view model pairs two content hashes, one for the admin style
 * sheets and one for the ordered client scripts, with an AdminClientModel of application,
 * database, license and authentication facts. Nothing is cached between calls, so repeated builds
 * reflect any change in the underlying settings.
 */
namespace GarmeFen.Portal.Models.Admin
{
	using GarmeFen.Core;
	using GarmeFen.Core.Persistence;
	using GarmeFen.Core.Security;
	using GarmeFen.Core.Settings.New;
	using GarmeFen.Licensing;
	using GarmeFen.Portal.Controllers;
	using GarmeFen.Portal.Helpers;
	using GarmeFen.Portal.Helpers.StyleSheets;
	using Pelvazo.Web.Core.Scripts;

	/// <summary>
	/// Top-level data for the admin page: the two asset hashes plus the client settings object.
	/// </summary>
	public class AdminViewModel
	{
	    public string AllCssHash;
	    public string ClientObjectsScriptsHash;
	    
	    public AdminClientModel ClientModel;
	}
	
	public class AdminViewModelBuilder : IAdminViewModelBuilder
	{
	
	    private AdminStyleSheets _adminStyleSheets;
	    private IAdminClientObjectScripts _clientObjectScripts;
	    private ExternalUrl _externalUrl;
	    private IApplicationPoolUser _applicationPoolUser;
	    private IFormattedApplicationInformation _applicationInfo;
	    private IDatabaseConfigurationStore _databaseConfigurationStore;
	    private IProductInformation _productInformation;
	    private IIsInCloudSetting _isInCloud;
	    private ILicensedFeaturesProvider _licensedFeatures;
	 
	    /// <summary>
	    /// Only stores the dependencies; none is checked here, so a missing one shows up when Build
	    /// reads it.
	    /// </summary>
	    public AdminViewModelBuilder(AdminStyleSheets adminStyleSheets, IAdminClientObjectScripts clientObjectScripts, ExternalUrl externalUrl, IApplicationPoolUser applicationPoolUser, IFormattedApplicationInformation applicationInfo, IDatabaseConfigurationStore databaseConfigurationStore, IProductInformation productInformation, IIsInCloudSetting isInCloud, ILicensedFeaturesProvider licensedFeatures)
	    {
	        _adminStyleSheets = adminStyleSheets;
	        _clientObjectScripts = clientObjectScripts;
	        _externalUrl = externalUrl;
	        _applicationPoolUser = applicationPoolUser;
	        _applicationInfo = applicationInfo;
	        _databaseConfigurationStore = databaseConfigurationStore;
	        _productInformation = productInformation;
	        _isInCloud = isInCloud;
	        _licensedFeatures = licensedFeatures;
	    }
	
	    /// <summary>
	    /// IsCustomAuthAllowed is true outside the cloud, or when the RequireLicenseForCustomAuth
	    /// switch is off, or when the custom authentication feature is licensed. The || chain
	    /// short-circuits, so licensing is queried only in the cloud with the switch enabled. For
	    /// example, in the cloud with the switch on and no license, the result is false.
	    /// IsDatabaseConfigured is true only when the store returns a non-null configuration.
	    /// HelpUrlTemplate is produced by passing the literal "{0}", so the result keeps that
	    /// format placeholder.
	    /// </summary>
	    public AdminViewModel Build() => new AdminViewModel
	    {
	        AllCssHash = _adminStyleSheets.Hash(),
	        ClientObjectsScriptsHash = _clientObjectScripts.OrderedScripts.Hash(),
	        ClientModel = new AdminClientModel {
	            ExternalUrl = _externalUrl,
	            AppPoolServiceAccount = _applicationPoolUser.UserName,
	            HelpUrlTemplate = HelpUrlGenerator.ForTooltip("{0}"),
	            IsDatabaseConfigured = _databaseConfigurationStore.DatabaseConfiguration != null,
	            ApplicationName = _applicationInfo.ApplicationName,
	            ApplicationInfo = _applicationInfo.ToString(),
	            ApplicationVersion = _productInformation.MarketingVersion,
	            IsDefaultLicenseAvailable = _productInformation.DefaultLicenseKey != System.Guid.Empty,
	            IsCustomAuthAllowed = !_isInCloud.Value || !PortalSwitch.RequireLicenseForCustomAuth.Enabled
	                || _licensedFeatures.IsLicensed("Feature.CustomAuthentication"),
	        }
	    };
	}
} 
