/*
 * Drives ReportingServicesReportController.Fetch with a query-string filterer and a sub-cube MDX
 * generator. Both record into one shared list, which shows the filter string is applied before the
 * MDX is produced. The report URL passes through unchanged, and the MDX's line breaks and runs of
 * spaces become single spaces with the ends trimmed. The fact installs the container's type-info
 * manager only around Fetch and restores the previous one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autofac;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.ReportingServicesReports;
using Moq;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ReportingServicesReportTests
    {
        [Fact]
        public void FetchFiltersFirstThenGivesTheReportUrlAndItsSubCubeMdxOnOneLine()
        {
            // Resources read their type info from the manager the portal's start sets from its container.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            using var container = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>()).Build();
            var previous = ResourceTypeInfoManager.Instance;
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            try
            {
                Fetch();
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previous;
            }
        }

        private static void Fetch()
        {
            // ShowSlicersInline is set true on the report, yet the model is expected to carry
            // false.
            var report = new ReportingServicesReport { ReportUrl = "https://reports/ReportServer?/Sales", ShowSlicersInline = true };
            // A single list orders the two recorded calls relative to each other.
            var calls = new List<string>();
            var filterer = new Mock<IQueryStringFilterer>();
            filterer.Setup(f => f.SetFilter(It.IsAny<string>())).Callback((string f) => calls.Add("filter " + f));
            var mdx = new Mock<ISubCubeMdxGenerator>();
            // Returns MDX mixing CRLF, bare LF, repeated spaces and a trailing space.
            mdx.Setup(g => g.GetSubCubeMdx(It.IsAny<IEnumerable<SetList>>(), It.IsAny<GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo>()))
                .Returns(() => { calls.Add("mdx"); return "SELECT\r\n  [Date].[2024]   ON 0\n FROM [Sales] "; });
            var controller = new ReportingServicesReportController(filterer.Object, new ReportingServicesReportViewModelBuilder(report, mdx.Object));

            var model = controller.Fetch("Region=North").Data;

            Assert.Equal("https://reports/ReportServer?/Sales", model.ReportUrl);
            // For example, "SELECT\r\n  [Date].[2024]   ON 0\n FROM [Sales] " becomes "SELECT
            // [Date].[2024] ON 0 FROM [Sales]".
            Assert.Equal("SELECT [Date].[2024] ON 0 FROM [Sales]", model.MdxFragment);
            Assert.False(model.ShowSlicersInline);
            // The filter must be set before the MDX is generated.
            Assert.Equal(new[] { "filter Region=North", "mdx" }, calls);
        }
    }
}
