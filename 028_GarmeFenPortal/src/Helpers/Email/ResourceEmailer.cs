/*
 * Schedules the emailing of a resource as background work: all arguments are packed into an
 * EmailDistributorWorkerConfig and handed to the background runner, which runs
 * EmailDistributorWorker with it, so EmailResource does no sending itself.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers.Email
{
    [SingleInstance]
    public class ResourceEmailer
    {
        private readonly IBackgroundRunner _emailDistributorRunner;

        public ResourceEmailer(IBackgroundRunner emailDistributorRunner)
        {
            _emailDistributorRunner = emailDistributorRunner;
        }

        public void EmailResource(IReadOnlyCollection<FinalRecipient> recipients, User from, string subject,
            RichTextObject message, IResourceReference resourceReference, FileFormat fileFormat)
        {
            _emailDistributorRunner.Run<EmailDistributorWorker, EmailDistributorWorkerConfig>(
                new EmailDistributorWorkerConfig(recipients, @from, subject, message, resourceReference, fileFormat), true);
        }
    }
}
