/*
 * Covers ReportingCopilotTool from two sides. The chat-mode provider resolved from the portal
 * container offers exactly this tool when the context is all copilot-enabled resources. The tool's
 * URL lookup answers only for resources whose properties have CopilotEnabled set, and throws
 * InvalidToolUsageException otherwise. Its cell-set lookup refuses such a resource without ever
 * reading it.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Copilot;
using GarmeFen.Presentation.CellSets;
using Moq;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Copilot;
using Xunit;
using ICopilotProvider = Pelvazo.Web.Core.Copilot.ICopilotProvider;

namespace GarmeFen.Portal.Tests
{
    public class ReportingCopilotToolTests
    {
        [Fact]
        public void ChatModeOffersTheReportingToolWhichGivesUrlsOfCopilotEnabledResourcesOnly()
        {
            var enabled = Guid.NewGuid();
            var disabled = Guid.NewGuid();
            var resources = new Mock<IUserResourceService>();
            // Only this id has CopilotEnabled true, and the other resource keeps the bool's
            // default of false.
            resources.Setup(r => r.GetResourceProperties(enabled)).Returns(new ResourceProperties { Id = enabled, CopilotEnabled = true });
            resources.Setup(r => r.GetResourceProperties(disabled)).Returns(new ResourceProperties { Id = disabled });
            // The resolver only knows the enabled id, so a URL for the disabled one could only
            // come from this mock's default.
            var urls = Mock.Of<IResourceUrlResolver>(u => u.Portal(enabled) == "https://portal/resource/" + enabled);

            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            // Registered after the portal's own registrations, so under Autofac these later
            // instances win when a single service is resolved.
            builder.RegisterInstance(resources.Object).As<IUserResourceService>();
            builder.RegisterInstance(urls).As<IResourceUrlResolver>();
            builder.RegisterInstance(Mock.Of<IPersistenceManager>()).As<IPersistenceManager>();
            builder.RegisterInstance(Mock.Of<ICellSetResultBuilder>()).As<ICellSetResultBuilder>();
            builder.RegisterInstance(Mock.Of<IResourceOrganizationResolver>()).As<IResourceOrganizationResolver>();
            using var container = builder.Build();

            // Single fails if the container yields no chat-mode provider or more than one.
            var chat = container.Resolve<System.Collections.Generic.IEnumerable<ICopilotProvider>>().Single(p => p.Mode == CopilotMode.Chat);
            Assert.True(chat.IsAvailable([CopilotContextType.CopilotAllEnabledResources], null!));
            // The provider must offer exactly one tool, and it must be a ReportingCopilotTool.
            var tool = Assert.IsType<ReportingCopilotTool>(Assert.Single(chat.GetTools(null, [CopilotContextType.CopilotAllEnabledResources])));

            Assert.Equal("https://portal/resource/" + enabled, tool.GetCopilotResourceUrl(enabled));
            // The disabled resource is rejected with InvalidToolUsageException, not answered with
            // an empty URL.
            Assert.Throws<InvalidToolUsageException>(() => tool.GetCopilotResourceUrl(disabled));
        }

        [Fact]
        public void TheCellSetToolRefusesAReadableResourceThatIsNotCopilotEnabledWithoutReadingIt()
        {
            var disabled = Guid.NewGuid();
            var resources = new Mock<IUserResourceService>();
            resources.Setup(r => r.GetResourceProperties(disabled)).Returns(new ResourceProperties { Id = disabled });
            // Constructed directly with a null fourth argument, because only the properties check
            // is exercised.
            var tool = new ReportingCopilotTool(resources.Object, Mock.Of<IPersistenceManager>(), Mock.Of<IResourceUrlResolver>(),
                null, Mock.Of<ICellSetResultBuilder>(), Mock.Of<IResourceOrganizationResolver>());

            Assert.Throws<InvalidToolUsageException>(() => tool.GetCopilotCellSetResult(disabled));
            // Times.Never shows the refusal is decided from the properties alone, before any
            // GetResourceForRead.
            resources.Verify(r => r.GetResourceForRead(disabled), Times.Never);
        }
    }
}
