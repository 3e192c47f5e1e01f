using System.Security.Permissions;

using Pelvazo.Web.Core.StyleSheets;


namespace GarmeFen.Portal.Pages.Diagnostics
{
	/// <summary>
	/// Models an unsupported browser error.
	/// </summary>
	public class InvalidBrowserException : DiagnosticException
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
		public InvalidBrowserException() : base(DiagnosticText.BrowserValidMessage)
		{
			// The icon comes from the Pelvazo.Web.Core assembly, not the portal's, so the path
			// must match the manifest resource name embedded there exactly.
			Icon = new EmbeddedImage(typeof(Pelvazo.Web.Core.ResourceNames).Assembly,
				                       @"Pelvazo.Web.Core.Images.warning.svg");
			Heading = DiagnosticText.BrowserValidHeading;
			// Retry is hidden because reloading in the same browser would raise the same error.
			ShowRetryButton = false;
		}
	} // End Class
	
	internal class ApplicationUpgradeRequiredException : DiagnosticException
	{
		public ApplicationUpgradeRequiredException()
		  : base(DiagnosticText.ApplicationUpgradeRequiredMessage)
		{
			// The embedded resource name must match the manifest name exactly, spelling included,
			// or the image will not be found.
			Icon = new EmbeddedImage( typeof( ResourceNames ).Assembly, @"GarmeFen.Portal.Pages.Diagnostics.SystemUpdgrading.png" );
			Heading = DiagnosticText.ApplicationUpgradeRequiredHeading;
			StepsToResolve = DiagnosticText.ApplicationUpgradeRequiredSteps;
		}
	} // End Class
	
	public class WindowsAuthenticationRequiredException : DiagnosticException
	{
		public WindowsAuthenticationRequiredException()
		 : base(AuthenticationText.Message_AuthenticationRequired)
		{
			Icon = new EmbeddedImage( typeof( ResourceNames ).Assembly, @"GarmeFen.Portal.Pages.Diagnostics.UserInvalidError.png" );
			Heading = AuthenticationText.Title_AuthenticationRequired;
			// The two texts are joined with no separator, so any spacing between them must come
			// from the resource strings.
			StepsToResolve = DiagnosticText.IisConfigurationWindowsAuth + DiagnosticText.Message_AuthenticationRequired;
		}
	} // End Class
	
	public class DatabaseIsTooOldException : DiagnosticException
	{
		public DatabaseIsTooOldException()
		  : base(DiagnosticText.DatabaseIsTooOldMessage)
		{
			// Unlike the other types here, no Icon is assigned.
			Heading = DiagnosticText.DatabaseIsTooOldHeading;
			StepsToResolve = DiagnosticText.DatabaseIsTooOldSteps;
		}
	} // End Class
} // End Namespace
