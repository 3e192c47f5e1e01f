/*
 * Holds the settings the admin page's client side receives as flat properties;
 * AdminViewModelBuilder.Build fills each one from its injected services.
 */
namespace GarmeFen.Portal.Models.Admin
{
	using Pelvazo.Attributes;

	[UsedInTypeScript]
	public class AdminClientModel
	{
	    public string ExternalUrl { get; set; }
	    public string AppPoolServiceAccount { get; set; }   
	    public string HelpUrlTemplate { get; set; }
	    public bool IsDatabaseConfigured { get; set; }
	    public string ApplicationName { get; set; }
	    public string ApplicationInfo { get; set; }
	    public string ApplicationVersion { get; set; }
	    /// <summary>
	    /// True when the product's default license key is anything other than an empty Guid.
	    /// </summary>
	    public bool IsDefaultLicenseAvailable { get; set; }
	    public bool IsCustomAuthAllowed { get; set; }
	} 
} 
