/*
 * Checks that AuditingPublicationProcessor reports a failure when the processor it wraps throws.
 * Every message sent through the messenger is collected in a list. The test can then pick out the
 * single PublicationFailed message and compare its text, which is the exception's message after a
 * "Publication failed: " prefix. The other constructor dependencies are bare mocks, so the failure
 * path must not need them to return anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.PublicationRules.Status;
using Moq;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    public class PublicationStatusTests
    {
        // A publication that throws is reported with a failed status that names the exception's message.
        [Fact]
        public async Task AFailedPublicationsStatusCarriesTheExceptionsMessage()
        {
            var sent = new List<IMessage>();
            var messenger = new Mock<IMessenger>();
            // Send returns the messenger itself, so chained Send calls keep working on the mock.
            messenger.Setup(m => m.Send(It.IsAny<IMessage>())).Callback<IMessage>(sent.Add).Returns(messenger.Object);
            var inner = new Mock<IWorkItemProcessor<QueuedEmailPublication>>();
            inner.Setup(p => p.Process(It.IsAny<QueuedEmailPublication>(), It.IsAny<CancellationToken>()))
                .ThrowsAsync(new InvalidOperationException("The mail server refused the message"));
            var processor = new AuditingPublicationProcessor<QueuedEmailPublication>(inner.Object, messenger.Object,
                Mock.Of<IResourcePathFactory>(), Mock.Of<IQueueSettings>(), Mock.Of<IServerNameChecker>());
            var item = new QueuedEmailPublication(new PublicationCommonData(), new FinalRecipient { Caption = "ann@example.com" });

            // The exception still reaches the caller, so the failure message is sent in addition
            // to the rethrow.
            await Assert.ThrowsAsync<InvalidOperationException>(() => processor.Process(item, CancellationToken.None));

            Assert.Equal("Publication failed: The mail server refused the message", Assert.Single(sent.OfType<PublicationFailed>()).Text);
        }
    }
}
