/*
 * Routes each email to either SendGrid or SMTP, choosing per call. SendGrid is used only when the
 * instance runs in the cloud and the AlwaysUseSMTP portal switch is off; every other combination
 * goes to SMTP. Content-based and template-based emails follow the same rule, and the Safe
 * variants pass back the chosen distributor's boolean result.
 */
namespace GarmeFen.Portal.Helpers.Email
{
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core;
    using GarmeFen.Core.Settings.New;

    [SingleInstance(As = new[] { typeof(IEmailDistributor) })]
    public class SwitchingEmailDistributor : IEmailDistributor
    {
        private readonly ISmtpEmailDistributor smtpEmailDistributor;
        private readonly ISendGridEmailDistributor sendGridEmailDistributor;
        private readonly IIsInCloudSetting isInCloud;

        public SwitchingEmailDistributor(ISmtpEmailDistributor smtpDistributor, ISendGridEmailDistributor sendGridDistributor, IIsInCloudSetting isInCloud)
        {
            this.smtpEmailDistributor = smtpDistributor;
            this.sendGridEmailDistributor = sendGridDistributor;
            this.isInCloud = isInCloud;
        }

        public async Task Distribute(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            // The cloud setting and the switch are read on each call, not cached in the
            // constructor, so a change to either is picked up by the next email.
            if (this.isInCloud.Value && PortalSwitch.AlwaysUseSMTP.Disabled)
            {
                await this.sendGridEmailDistributor.Distribute(distributionInfo, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                await this.smtpEmailDistributor.Distribute(distributionInfo, cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task<bool> DistributeSafe(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            if (this.isInCloud.Value && PortalSwitch.AlwaysUseSMTP.Disabled)
            {
                return await this.sendGridEmailDistributor.DistributeSafe(distributionInfo, cancellationToken).ConfigureAwait(false);
            }

            // Reached outside the cloud, and also in the cloud while AlwaysUseSMTP is enabled.
            return await this.smtpEmailDistributor.DistributeSafe(distributionInfo, cancellationToken).ConfigureAwait(false);
        }

        // Same routing as the content-based overload; only the email info type differs, so all
        // four methods must change together if the rule changes.
        public async Task Distribute(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            if (this.isInCloud.Value && PortalSwitch.AlwaysUseSMTP.Disabled)
            {
                await this.sendGridEmailDistributor.Distribute(distributionInfo, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                await this.smtpEmailDistributor.Distribute(distributionInfo, cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task<bool> DistributeSafe(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            if (this.isInCloud.Value && PortalSwitch.AlwaysUseSMTP.Disabled)
            {
                return await this.sendGridEmailDistributor.DistributeSafe(distributionInfo, cancellationToken).ConfigureAwait(false);
            }

            return await this.smtpEmailDistributor.DistributeSafe(distributionInfo, cancellationToken).ConfigureAwait(false);
        }
    }
}
