/*
 * Content and button choices for a troubleshooting page: heading, message, resolution steps,
 * retry, log-out and home buttons, contact and HTTP error code.
 */
namespace GarmeFen.Portal.Models
{
	public class TroubleshootViewModel
	{
		public string HeadingImage;
		public string Heading;
		public string Message;
		public string StepsToResolveImageUrl;
		public string StepsToResolve;
		public bool ShowRetryButton;
		public bool ShowLogOutButton;
		public string RetryUrl;
		public bool ShowHomeButton;
		public string Contact;
		public int HttpErrorCode;
		public bool HideInvestigationMessage;
		public bool HideGoBackMessage;
	}
}
