/*
 * Processes a test Slack publication by emailing the result instead of posting it. A builder
 * produces the files for the Slack item, the queued item builds an email to the test address with
 * those files attached, and the email distributor sends it. A QueuedTestSlackPublication is a
 * QueuedSlackPublication, so the builder accepts it directly.
 */
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Resources.PublicationRules {
    public class SlackTestPublicationProcessor : IWorkItemProcessor<QueuedTestSlackPublication> {
        private readonly IEmailDistributor                                             _emailDistributor;
        private readonly IPublicationBuilder<QueuedSlackPublication, IEnumerable<IFile>> _folderPublicationBuilder;
        private readonly ITestPublicationEmailMessageBuilder _messageBuilder;
        private readonly PublicationRuleFromAddress _publicationRuleFromAddress;
        private readonly ICultureProvider _cultureProvider;

        public SlackTestPublicationProcessor(IEmailDistributor emailDistributor,
                                             IPublicationBuilder<QueuedSlackPublication, IEnumerable<IFile>> folderPublicationBuilder,
                                             ITestPublicationEmailMessageBuilder messageBuilder, 
                                             PublicationRuleFromAddress publicationRuleFromAddress, 
                                             ICultureProvider cultureProvider)
        {
            // The dependencies are stored without null checks, so a null one only fails when
            // Process first uses it.
            _emailDistributor = emailDistributor;
            _folderPublicationBuilder = folderPublicationBuilder;
            _messageBuilder = messageBuilder;
            _publicationRuleFromAddress = publicationRuleFromAddress;
            _cultureProvider = cultureProvider;
        }

        public async Task Process(QueuedTestSlackPublication item, CancellationToken cancellationToken) {
            var publishedFiles = await _folderPublicationBuilder.Build(item, cancellationToken);
            // ToList materializes the built files once before they are attached. The culture
            // provider is passed on to the item.
            var email = item.BuildTestResultMessage(_messageBuilder, publishedFiles.ToList(), _publicationRuleFromAddress, _cultureProvider);
            await _emailDistributor.Distribute(email, cancellationToken);
        }
    }
}
