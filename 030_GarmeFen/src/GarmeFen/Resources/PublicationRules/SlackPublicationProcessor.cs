/*
 * Processes a queued Slack publication in two awaited steps: the builder turns the item into a
 * SlackMessage, then the distributor sends it. Both steps receive the cancellation token, and a
 * failure during the build stops processing before anything is sent.
 */
using GarmeFen.Core.BackgroundTasks.Queue;

namespace GarmeFen.Resources.PublicationRules {
    public class SlackPublicationProcessor : IWorkItemProcessor<QueuedSlackPublication> {
        private ISlackDistributor _distributor;
        private IPublicationBuilder<QueuedSlackPublication, SlackMessage> _builder;

        public SlackPublicationProcessor(ISlackDistributor distributor, IPublicationBuilder<QueuedSlackPublication, SlackMessage> builder) {
            _distributor = distributor;
            _builder = builder;
        }

        public async System.Threading.Tasks.Task Process(QueuedSlackPublication item, System.Threading.CancellationToken cancellationToken) {
            var slackMessage = await _builder.Build(item, cancellationToken);
            await _distributor.Distribute(slackMessage, cancellationToken);
        }
    }
}
