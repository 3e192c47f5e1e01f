/*
 * Processes a test folder publication. The folder publication builder produces the files that the
 * real run would publish, but instead of being placed in folders they are attached to one result
 * email. The queued item builds that email and the email distributor sends it. A test item is a
 * QueuedFolderPublication, which is why the folder builder accepts it.
 */
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Resources.PublicationRules {
    /// <summary>
    /// A small variation on Folder Publication that will send all results out to one particular user, instead of the proper recipients
    /// </summary>
    public class FolderTestPublicationProcessor : IWorkItemProcessor<QueuedTestFolderPublication> {
        private readonly IEmailDistributor                                             _emailDistributor;
        private readonly IPublicationBuilder<QueuedFolderPublication, IEnumerable<IFile>> _folderPublicationBuilder;
        private readonly ITestPublicationEmailMessageBuilder _messageBuilder;
        private readonly PublicationRuleFromAddress _publicationRuleFromAddress;
        private readonly ICultureProvider _cultureProvider;

        public FolderTestPublicationProcessor(IEmailDistributor emailDistributor, 
                                              IPublicationBuilder<QueuedFolderPublication, 
                                              IEnumerable<IFile>> folderPublicationBuilder, 
                                              ITestPublicationEmailMessageBuilder messageBuilder
                                              , PublicationRuleFromAddress publicationRuleFromAddress, 
                                              ICultureProvider cultureProvider) {
            // Only the distributor, the builder and the message builder are null-checked, each
            // throwing ArgumentNullException with its parameter name. The from address and the
            // culture provider are stored as given.
            _publicationRuleFromAddress = publicationRuleFromAddress;
            _cultureProvider = cultureProvider;
            _emailDistributor = emailDistributor ?? throw new ArgumentNullException("emailDistributor");
            _folderPublicationBuilder = folderPublicationBuilder ?? throw new ArgumentNullException("folderPublicationBuilder");
            _messageBuilder = messageBuilder ?? throw new ArgumentNullException("messageBuilder");
        }

        public async Task Process(QueuedTestFolderPublication item, CancellationToken cancellationToken) {
            // The files have to be built first because the email attaches them. ToList
            // materializes the sequence once, so the email gets a fixed IReadOnlyCollection.
            var publishedFiles = await _folderPublicationBuilder.Build(item, cancellationToken);
            var email = item.BuildTestResultEmail(_messageBuilder, publishedFiles.ToList(), _publicationRuleFromAddress, _cultureProvider);
            // Cancellation is passed to both the build and the send. If the build throws, the
            // exception propagates and no email is sent.
            await _emailDistributor.Distribute(email, cancellationToken);
        }
    }
}
