/*
 * Diagnostic that throws a DiagnosticException with an icon, heading and resolution steps. It does
 * so when forms authentication does not support cookies or when the requesting browser reports no
 * cookie support.
 */
using System.Web;
using System.Web.Security;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Pages.Diagnostics
{
    [SingleInstance(As = new[] { typeof(CookiesRequired) })]
    public class CookiesRequired : IDiagnostic
    {
        public void Execute()
        {
            // Reads HttpContext.Current directly, so it depends on running inside an ASP.NET
            // request.
            if (!FormsAuthentication.CookiesSupported || !HttpContext.Current.Request.Browser.Cookies)
            {
                throw new DiagnosticException(DiagnosticText.CookiesRequiredMessage)
                {
                    Icon = new EmbeddedImage(typeof(ResourceNames).Assembly, "GarmeFen.Portal.Pages.Diagnostics.CookiesRequiredError.png"),
                    Heading = DiagnosticText.CookiesRequiredHeading,
                    StepsToResolve = DiagnosticText.CookiesRequiredSteps
                };
            }
        }
    }
}
