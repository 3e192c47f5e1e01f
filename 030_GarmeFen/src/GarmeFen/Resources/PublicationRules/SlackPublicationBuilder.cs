/*
 * Builds the Slack message for a queued Slack publication by delegating to the item, passing it
 * the attachment generator and the rich-text evaluator factory.
 */
using GarmeFen.Resources.RichTextObjects;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Resources.PublicationRules {
    public class SlackPublicationBuilder : IPublicationBuilder<QueuedSlackPublication, SlackMessage> {
        private readonly IPublicationAttachmentGenerator        _attachmentGenerator;
        private readonly IRichTextEvaluatorFactory                 _richTextEvaluatorFactory;

        public SlackPublicationBuilder(IPublicationAttachmentGenerator attachmentGenerator, IRichTextEvaluatorFactory richTextEvaluatorFactory) {
            _attachmentGenerator = attachmentGenerator;
            _richTextEvaluatorFactory = richTextEvaluatorFactory;
        }

        public Task<SlackMessage> Build(QueuedSlackPublication item, CancellationToken cancellationToken) {
            // The work runs synchronously before the task is returned, and the cancellation token
            // is not consulted.
            return Task.FromResult(item.BuildSlackMessage(_attachmentGenerator, _richTextEvaluatorFactory));
        }
    }
}
