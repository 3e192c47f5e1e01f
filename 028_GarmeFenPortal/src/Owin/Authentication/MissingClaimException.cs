/*
 * Describes a missing identity claim for the diagnostics page. It fills in a heading, details that
 * name the identity and claim type, steps to resolve, and a log-out button, while Message returns
 * fixed text.
 */
namespace GarmeFen.Portal.Owin.Authentication
{
    using GarmeFen.Portal.Pages.Diagnostics;
    using Pelvazo.Text;

    internal class MissingClaimException : DiagnosticException
    {
        public string ClaimType { get; set; }

        public string IdentityName { get; set; }

        public MissingClaimException(string identityName, string claimType)
        {
            this.IdentityName = identityName;
            this.ClaimType = claimType;

            this.Heading = AuthenticationText.MissingClaim_Heading;
            // A null identity name is shown as "(Unknown)". The details text receives the name
            // first and the claim type second.
            this.Details = AuthenticationText.MissingClaim_Details.FormatWith(this.IdentityName ?? "(Unknown)", this.ClaimType);
            this.StepsToResolve = AuthenticationText.MissingClaim_StepsToResolve;
            this.ShowLogOutButton = true;
        }

        /// <summary>
        /// Message ignores the identity and the claim type and always returns the same text.
        /// </summary>
        public override string Message => AuthenticationText.MissingClaim_Message;
    }
}
