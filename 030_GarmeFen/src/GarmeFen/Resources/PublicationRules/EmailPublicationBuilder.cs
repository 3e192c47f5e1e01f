/*
 * Turns a queued email publication into the email content to send by handing the item the
 * attachment generator, rich-text evaluator factory, path factory and from-address it was
 * constructed with.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Resources.PublicationRules
{
    public class EmailPublicationBuilder : IPublicationBuilder<QueuedEmailPublication, ContentBasedEmailInfo>
    {
        private IPublicationAttachmentGenerator attachmentGenerator;
        private IRichTextEvaluatorFactory richTextEvaluatorFactory;
        private IResourcePathFactory resourcePathFactory;
        private PublicationRuleFromAddress publicationRuleFromAddress;

        public EmailPublicationBuilder(IPublicationAttachmentGenerator attachmentGenerator,
            IRichTextEvaluatorFactory richTextEvaluatorFactory,
            IResourcePathFactory resourcePathFactory,
            PublicationRuleFromAddress publicationRuleFromAddress)
        {
            this.attachmentGenerator = attachmentGenerator;
            this.richTextEvaluatorFactory = richTextEvaluatorFactory;
            this.resourcePathFactory = resourcePathFactory;
            this.publicationRuleFromAddress = publicationRuleFromAddress;
        }

        /// <summary>
        /// BuildEmail runs synchronously before the task is returned, so the task is already
        /// complete. Any exception from BuildEmail is thrown straight to the caller rather than
        /// stored in the task.
        /// </summary>
        public Task<ContentBasedEmailInfo> Build(QueuedEmailPublication item, CancellationToken cancellationToken)
        {
            return Task.FromResult(item.BuildEmail(attachmentGenerator, resourcePathFactory,
                richTextEvaluatorFactory, publicationRuleFromAddress));
        }
    }
}
