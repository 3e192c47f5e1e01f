/*
 * Diagnostic exceptions shown when a signed-in user cannot be authorized. The base exception fixes
 * the error icon, from this assembly's resources, and the user-validation heading. The derived
 * exception builds its message from the identity's display id, HTML-escaped. Its Details text
 * lists the authentication type, names, user id and runtime type, plus issuer, "ver" claim and
 * object id when the identity is a ClaimsIdentity.
 */
using System.Security.Claims;
using System.Security.Principal;
using Microsoft.AspNet.Identity;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Helpers;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class UserAuthorizationFailureDiagnosticException : DiagnosticException
    {          
        public UserAuthorizationFailureDiagnosticException(string message) : this(message, null)
        {
        }

        public UserAuthorizationFailureDiagnosticException(string message, System.Exception innerException) : base(message, innerException)
        {
            Icon = new EmbeddedImage(typeof(ResourceNames).Assembly, "GarmeFen.Portal.Pages.Diagnostics.UserInvalidError.png");
            Heading = DiagnosticText.UserValidHeading;
        }
    }

    public class UnableToAuthenticateUserDiagnosticException : UserAuthorizationFailureDiagnosticException
    {
        /// <summary>
        /// The display id is escaped before being formatted into the message because the message is
        /// HTML inner text.
        /// </summary>
        public UnableToAuthenticateUserDiagnosticException(IIdentity identity) : base(
            string.Format(DiagnosticText.UserValidLogin, JavaScriptHelper.EscapeForHtmlInnerText(identity.DisplayId())))
        {
            Details =
                $"Authentication type: {identity.AuthenticationType}, \nIdentity name: {identity.Name}, \nUser name: {identity.GetUserName()}, \nUser Id: {identity.GetUserId()}, \n" +
                $"Identity type: {identity.GetType()}, \n" + 
                $"{GetClaimsIdentityDetails(identity as ClaimsIdentity)}";
        }
        private static string GetClaimsIdentityDetails(ClaimsIdentity identity)
        {
            // The "as" cast yields null for identities that are not ClaimsIdentity, and those
            // contribute nothing to Details.
            if (identity == null) return "";
            return $"Original issuer: {identity.OriginalIssuer()}, \nClaim version: {identity.GetUserClaim("ver").Value}, \nObject identifier: {identity.ObjectId()}";
        }
    }
}
