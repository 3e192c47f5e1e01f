/*
 * Processes one queued email publication from the work queue by building its email content and
 * then handing that content to the email distributor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Publications;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.PublicationRules
{
    public class EmailPublicationProcessor : IWorkItemProcessor<QueuedEmailPublication>
    {
        private IEmailDistributor distributor;
        private IPublicationBuilder<QueuedEmailPublication, ContentBasedEmailInfo> builder;

        public EmailPublicationProcessor(
            IEmailDistributor distributor,
            IPublicationBuilder<QueuedEmailPublication, ContentBasedEmailInfo> builder)
        {
            this.distributor = distributor;
            this.builder = builder;
        }

        /// <summary>
        /// Build is awaited before Distribute, so if building throws, the exception propagates and
        /// the distributor is never called for this item.
        /// </summary>
        public async Task Process(QueuedEmailPublication item, CancellationToken cancellationToken)
        {
            var context = await builder.Build(item, cancellationToken);

            await distributor.Distribute(context, cancellationToken);
        }
    }
}
