/*
 * Emails every administrator that the license is invalid. The wording depends on whether the grace
 * period is still running.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Portal.Helpers.Admin.Email;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IInvalidLicenseNotifier) })]
    public class InvalidLicenseNotifier : IInvalidLicenseNotifier
    {
        private readonly IAdminEmailer _adminEmailer;

        private readonly ExternalUrl _externalUrl;

        public InvalidLicenseNotifier(IAdminEmailer adminEmailer, ExternalUrl externalUrl)
        {
            _adminEmailer = adminEmailer;
            _externalUrl = externalUrl;
        }

        public void Send(int graceDaysRemaining, int totalGraceDays, string licenseFailureDetails)
        {
            // Zero still counts as within grace. A value of 3 gives "disabled in 3 days" and 0
            // gives "disabled in 0 days". A value of -1 with totalGraceDays 14 gives "grace period
            // of 14 days has passed".
            var body = graceDaysRemaining >= 0
                               ? $"License at instance {_externalUrl.Value} is not valid. The instance will be disabled in {graceDaysRemaining} days. Please refer to the license failure details to take actions: {licenseFailureDetails}"
                               : $"License at instance {_externalUrl.Value} is not valid. The grace period of {totalGraceDays} days has passed so the instance is disabled. Please refer to the license failure details to take actions: {licenseFailureDetails}";

            var subject = $"License at {_externalUrl.Value} is not valid";

            // CancellationToken.None means nothing here can cancel the send.
            _adminEmailer.EmailAllAdmins(
                new LocalizedEmail
                {
                    DefaultBody = body,
                    DefaultSubject = subject
                },
                CancellationToken.None);
        }
    }
}
