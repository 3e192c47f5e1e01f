/*
 * Builds a download controller around mocks, asks it for the live Excel file of one report, and
 * opens the returned bytes with the Open XML SDK to check what the workbook carries. The workbook
 * must contain one web extension that a task pane references, and the extension's property bag
 * must hold three settings: show the pane on open, the portal's external URL and the report's
 * mapping. The resource type manager is a process-wide static shared with the other tests in the
 * "PortalStatics" collection, so it is swapped for the run and always put back.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DocumentFormat.OpenXml.Office2013.WebExtension;
using DocumentFormat.OpenXml.Packaging;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.RichTextObjects;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // The "Pelvazo live excel" download (/ExcelLive/{path}): a workbook whose Pelvazo Live add-in opens with it,
    // connected to this portal and mapped to the downloaded resource.
    [Collection("PortalStatics")]
    public class LiveExcelDownloadTests
    {
        [Fact]
        public void TheLiveExcelWorkbookOpensTheAddInOnThePortalMappedToTheResource()
        {
            // Saved so the finally block can restore it even when an assertion fails; the other
            // tests in the collection read this same static.
            var previousTypes = ResourceTypeInfoManager.Instance;
            // Every resource type resolves to a NullResourceTypeInfo, so the report needs no real
            // type registration.
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
            try
            {
                var report = new RichTextObject { Name = new LocalizableString("Sales") };
                var path = Mock.Of<IResourcePath>();
                var user = new User();
                var notifier = new Mock<IDownloadNotifier>();
                // The notifier runs the file factory at once and passes its result back, so the
                // action returns the generated file itself.
                notifier.Setup(n => n.NotifyAfter(It.IsAny<Func<FileContentResult>>())).Returns<Func<FileContentResult>>(f => f());
                // Only three collaborators matter here: the path loader returns the report for
                // this path, the security service lets this user distribute it, and ExternalUrl
                // reads its value from the settings store, which returns the same URL for every
                // setting.
                var controller = new DownloadController(Mock.Of<IUserResourceService>(), Mock.Of<IDownloadFileGenerator>(),
                    Mock.Of<IViewStateRepository>(), Mock.Of<IDownloadOptionItemProvider>(),
                    Mock.Of<IResourcePathLoader>(l => l.GetResourceForRead(path, It.IsAny<IOrganization>()) == report),
                    Mock.Of<ISecurityService>(s => s.CanDistribute(report.Properties, user)), Mock.Of<IDownloadableBlobTypeValidator>(),
                    notifier.Object, Mock.Of<IUserProvider>(u => u.User == user), Serilog.Core.Logger.None,
                    new ExternalUrl(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "https://bi.example.com/")),
                    Mock.Of<IOrganization>());
                // The controller context needs a real HttpContext; the request has an empty file
                // name and query, and the response writes nowhere.
                var http = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
                controller.ControllerContext = new ControllerContext(new HttpContextWrapper(http), new RouteData(), controller);

                var file = controller.PelvazoLiveExcel(path);

                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", file.ContentType);
                // The workbook is opened read-only from the returned bytes, and the using
                // declaration disposes it at the end of the try block.
                using var workbook = SpreadsheetDocument.Open(new MemoryStream(file.FileContents), false);
                var extension = workbook.WebExTaskpanesPart.WebExtensionParts.Single().WebExtension;
                // The task pane's part reference must resolve by relationship id to the same
                // extension element, so the pane actually opens that extension.
                Assert.Same(extension, workbook.WebExTaskpanesPart.GetPartById(workbook.WebExTaskpanesPart.Taskpanes.Descendants<DocumentFormat.OpenXml.Office2013.WebExtentionPane.WebExtensionPartReference>().Single().Id).RootElement);
                // Property names become dictionary keys; a repeated name would make ToDictionary
                // throw.
                var properties = extension.WebExtensionPropertyBag.Elements<WebExtensionProperty>().ToDictionary(p => p.Name.Value, p => p.Value.Value);
                Assert.Equal("true", properties["Office.AutoShowTaskpaneWithDocument"]);
                // The URL is stored as a JSON string literal, hence the escaped quotes around it.
                Assert.Equal("\"https://bi.example.com/\"", properties["InitialDataHubUri"]);
                // The mapping is a JSON array with one entry, keyed by the report's name "Sales"
                // and pointing at the report's Id.
                Assert.Equal($"[{{\"WorkbookKey\":\"Sales\",\"MappedResource\":\"{report.Id}\"}}]", properties["ResourceMappings"]);
            }
            finally
            {
                // Restores the manager saved above.
                ResourceTypeInfoManager.Instance = previousTypes;
            }
        }
    }
}
