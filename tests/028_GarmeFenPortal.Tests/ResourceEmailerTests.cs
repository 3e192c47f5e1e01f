/*
 * The fact completes when the distributor has received two e-mails, or fails after 30 seconds. It
 * then checks each e-mail's recipient, sender, subject, message and single attachment. The
 * attachment generator is reached through a dispatcher that answers only for PDF and the given
 * sender object, and it names each file after the resource. The type-info manager, address service
 * and profile cache are replaced for the call and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Portal.Helpers.Email;
using GarmeFen.Resources;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.RichTextObjects;
using Moq;
using Pelvazo.DependencyInjection;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // E-mailing a resource (ResourceEmailer → the background EmailDistributorWorker): every recipient gets one e-mail to
    // its address, from the sender, with the message evaluated and the resource attached in the chosen format.
    [Collection("PortalStatics")]
    public class ResourceEmailerTests
    {
        [Fact]
        public async Task EachRecipientGetsTheResourceInTheChosenFormatFromTheSender()
        {
            var sent = new List<ContentBasedEmailInfo>();
            // Completes from the distributor callback once the second e-mail arrives, because
            // sending happens on a background worker and the test must wait for it.
            var allSent = new TaskCompletionSource<bool>();
            var distributor = new Mock<IEmailDistributor>();
            // The lock guards the list and the count check, since the worker may call the
            // distributor from other threads.
            distributor.Setup(d => d.DistributeSafe(It.IsAny<ContentBasedEmailInfo>(), It.IsAny<CancellationToken>()))
                .Callback<ContentBasedEmailInfo, CancellationToken>((email, _) => { lock (sent) { sent.Add(email); if (sent.Count == 2) allSent.TrySetResult(true); } })
                .ReturnsAsync(true);
            var generator = new Mock<IAttachmentGenerator>();
            // The attachment name is the resource name plus ".pdf", so the "Sales" report yields
            // "Sales.pdf".
            generator.Setup(g => g.Create(It.IsAny<Resource>())).Returns<Resource>(r => Mock.Of<IFile>(f => f.FileName == r.Name.Value + ".pdf"));
            var dispatcher = new Mock<IResourceAttachmentDispatcher>();
            var sender = new User { Email = "ann@example.com"};
            // Matches only FileFormat.Pdf and this exact sender instance, and any other call gets
            // Moq's default.
            dispatcher.Setup(d => d.GetGenerator(It.IsAny<Resource>(), FileFormat.Pdf, sender)).Returns(generator.Object);

            using var container = AdminPageScriptsTests.BuildPortalContainer(b =>
            {
                b.RegisterInstance(Mock.Of<ISystemSettingsStore>()).As<ISystemSettingsStore>();
                b.RegisterInstance(distributor.Object).As<IEmailDistributor>();
                b.RegisterInstance(dispatcher.Object).As<IResourceAttachmentDispatcher>();
            });
            var previousTypes = ResourceTypeInfoManager.Instance;
            var previousEmails = EmailAddressService.Instance;
            var previousProfiles = SecurityPrincipalProfileCache.Static;
            // Application_Start sets these; with no profiles the cultures are the current ones and a user's own address is used.
            SecurityPrincipalProfileCache.Static = Mock.Of<ISecurityPrincipalProfileCache>();
            // The address service is built over the mocked profile cache, so a recipient's address
            // comes from its user or its own field.
            EmailAddressService.Instance = new ProfileEmailAddressService(SecurityPrincipalProfileCache.Static);
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            try
            {
                var organization = new Organization { Id = Guid.NewGuid(), RootPolicy = new Policy { Id = Guid.NewGuid() } };
                ((Policy)organization.RootPolicy).Organization = organization;
                var report = new RichTextObject { Name = new LocalizableString("Sales"), ContentHtml = "<p>Sales</p>" };
                // The report is rooted in an organization whose root policy points back to it.
                report.SetRoot(organization);
                var reference = Mock.Of<IResourceReference>(r => r.ResourceForRead == report);
                // One recipient carries a User and the other carries only an address, so both
                // paths must produce an e-mail.
                FinalRecipient[] recipients =
                [
                    new FinalRecipient { User = new User { Email = "bob@example.com"}, EmailAddress = "bob@example.com", Caption = "Bob" },
                    new FinalRecipient { EmailAddress = "carl@example.com", Caption = "carl@example.com" }
                ];

                // EmailResource hands the work off, so nothing has been sent yet when it returns.
                container.Resolve<ResourceEmailer>().EmailResource(recipients, sender, "Monthly sales",
                    new RichTextObject { ContentHtml = "<p>See attached</p>" }, reference, FileFormat.Pdf);

                // If the delay wins, WhenAny returns the other task and Assert.Same fails instead
                // of hanging the run.
                Assert.Same(allSent.Task, await Task.WhenAny(allSent.Task, Task.Delay(TimeSpan.FromSeconds(30))));
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previousTypes;
                EmailAddressService.Instance = previousEmails;
                SecurityPrincipalProfileCache.Static = previousProfiles;
            }

            // Sorted because the worker's sending order isn't fixed, and together the e-mails must
            // address exactly these two recipients.
            Assert.Equal(new[] { "bob@example.com", "carl@example.com" }, sent.SelectMany(e => e.To).OrderBy(t => t));
            Assert.All(sent, email =>
            {
                Assert.Equal("ann@example.com", email.From);
                Assert.Equal("Monthly sales", email.Subject);
                Assert.Contains("See attached", email.MessageHtml);
                Assert.Equal("Sales.pdf", Assert.Single(email.Attachments).FileName);
            });
        }
    }
}
