/*
 * Carries the token and application name for a token entry view.
 */
namespace GarmeFen.Portal.Models
{
	public class EnterTokenViewModel
	{
		public string Token { get; set; }
        public string ApplicationName { get; set; }
	}
}
