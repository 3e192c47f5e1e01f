/*
 * Resolves the portal container's ResourceConverter and CopilotModelPatcher, builds the download
 * controller around a resource, and reads back the JSON file's text for an analysis and for a
 * folder.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Web.Mvc;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.DependencyInjection;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Xunit;
using Analysis = GarmeFen.Resources.CellSets.Analysis;

namespace GarmeFen.Portal.Tests
{
    // The resource menu's "download JSON" (DownloadResourceXmlController.DownloadJson): the resource's JSON model comes
    // from the converter the portal's container holds for the resource's type; a type with no JSON model gives an
    // empty file.
    [Collection("PortalStatics")]
    public class DownloadResourceJsonTests
    {
        private static string DownloadJson(IContainer container, Resource resource)
        {
            var notifier = new Mock<IDownloadNotifier>();
            // The notifier mock calls the result factory at once and returns its result, so the
            // file is produced inside DownloadJson.
            notifier.Setup(n => n.NotifyAfter(It.IsAny<Func<FileResult>>())).Returns((Func<FileResult> f) => f());
            var controller = new DownloadResourceXmlController(resource, Mock.Of<IResourcePersistHandler>(), notifier.Object,
                container.Resolve<ResourceConverter>(), container.Resolve<CopilotModelPatcher>());
            // The result must be a FileContentResult, and its bytes are decoded as UTF-8.
            return Encoding.UTF8.GetString(((FileContentResult)controller.DownloadJson()).FileContents);
        }

        [Fact]
        public void AnAnalysisDownloadsAsItsJsonModelAndAFolderAsAnEmptyFile()
        {
            var container = AdminPageScriptsTests.BuildPortalContainer();
            var previousTypes = ResourceTypeInfoManager.Instance;
            // The global type-info manager is swapped for the container's and restored in finally.
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            try
            {
                var analysis = new Analysis { Name = new LocalizableString("Sales by year") };
                // The columns hold a measure and the rows hold one member of the year hierarchy.
                analysis.AnalysisQuery.Axes.Add(new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Columns, new Member("[Measures].[Sales]", "[Measures]").ToSet()));
                analysis.AnalysisQuery.Axes.Add(new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Rows, new Member("[Date].[Year].&[2024]", "[Date].[Year]").ToSet()));

                using var json = JsonDocument.Parse(DownloadJson(container, analysis));

                // The first entry of the JSON "rows" array is expected to carry the text inside
                // the row member's key brackets as its caption.
                Assert.Equal("2024", json.RootElement.GetProperty("rows")[0].GetProperty("caption").GetString());
                // A folder has no JSON model, so the downloaded file is empty.
                Assert.Equal("", DownloadJson(container, new Folder { Name = new LocalizableString("Reports") }));
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previousTypes;
            }
        }
    }
}
