/*
 * Plain data holders: AdministrationTokenModel carries a token, return URL and CSS hash, plus a
 * nested header with application and page names.
 */
namespace GarmeFen.Portal.Models.Admin
{
	public class AdminHeaderModel
	{
	    public string ApplicationName { get; set; }
	    public string ApplicationInfo { get; set; }
	    public string PageName { get; set; }
	}
	public class AdministrationTokenModel
	{
	    public string Token { get; set; }
	    public string ReturnUrl { get; set; }
	    public string AllCssHash { get; set; }
	    public AdminHeaderModel HeaderModel { get; set; }
	}
}
