using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Threading;

namespace GarmeFen.Core.Email
{
    /// <summary>
    /// Sends an e-mail in the background (IBackgroundRunner.Run&lt;DistributeEmailAction, EmailInfo&gt;): a content
    /// or a template e-mail through the portal's <see cref="IEmailDistributor"/>. A failed send is logged by the
    /// distributor (its safe form) and doesn't end the background work.
    /// </summary>
    public class DistributeEmailAction : IBackgroundAction<EmailInfo>
    {
        private readonly IEmailDistributor _distributor;

        public DistributeEmailAction(IEmailDistributor distributor)
        {
            _distributor = distributor;
        }

        public Task Run(EmailInfo config) =>
            config switch
            {
                ContentBasedEmailInfo content => _distributor.DistributeSafe(content, CancellationToken.None),
                TemplateBasedEmailInfo template => _distributor.DistributeSafe(template, CancellationToken.None),
                _ => throw new ArgumentException("No distributor sends a " + config?.GetType().Name + ".", nameof(config))
            };
    }
}
