/*
 * Checks that ExcelWorkbookMappingInitializer writes resource and connection mappings into the
 * property bag of a workbook's web extension. The test creates an in-memory workbook with one
 * task-pane extension and runs the initializer. It then closes the package so it is saved, reopens
 * the stream and reads the properties by name.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Office2013.WebExtension;
using DocumentFormat.OpenXml.Office2013.WebExtentionPane;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ExcelWorkbookMappingTests
    {
        [Fact]
        public void MappingsAreWrittenIntoThePelvazoLiveAddInsPropertyBag()
        {
            var resourceId = Guid.NewGuid();
            var modelServerId = Guid.NewGuid();
            // Every setting read gives the same address, which ExternalUrl passes on as the data
            // hub address.
            var store = Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "https://bi.example.com/");
            using var stream = new MemoryStream();
            // Disposing the document at the end of this block writes the package into the stream;
            // the properties are read only after that.
            using (var workbook = SpreadsheetDocument.Create(stream, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                workbook.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                var taskpanes = workbook.AddWebExTaskpanesPart();
                taskpanes.Taskpanes = new Taskpanes();
                // The extension's property bag starts empty, so every property read later was
                // written by the initializer.
                taskpanes.AddNewPart<WebExtensionPart>().WebExtension = new WebExtension(
                    new WebExtensionStoreReference { Id = "WA200007967", Version = "1.0.0.0", Store = "en-US", StoreType = "OMEX" },
                    new WebExtensionReferenceList(), new WebExtensionPropertyBag(), new WebExtensionBindingList()) { Id = "{" + Guid.NewGuid() + "}" };

                new ExcelWorkbookMappingInitializer(new ExternalUrl(store)).PopulateMappingParameters(workbook,
                    [new WorkbookResourceMapping("Sales", resourceId)],
                    [new WorkbookConnectionMapping("Margins", modelServerId, "Finance", "Finance Cube")]);
            }

            stream.Position = 0;
            using var saved = SpreadsheetDocument.Open(stream, false);
            var properties = saved.WebExTaskpanesPart.WebExtensionParts.Single().WebExtension.WebExtensionPropertyBag
                .Elements<WebExtensionProperty>().ToDictionary(p => p.Name.Value, p => p.Value.Value);
            Assert.Equal("true", properties["Office.AutoShowTaskpaneWithDocument"]);
            // The hub address is stored as a JSON string, quotes included.
            Assert.Equal("\"https://bi.example.com/\"", properties["InitialDataHubUri"]);
            // Resource mappings are a JSON array of WorkbookKey and MappedResource pairs, with the
            // id in the default Guid format.
            Assert.Equal($"[{{\"WorkbookKey\":\"Sales\",\"MappedResource\":\"{resourceId}\"}}]", properties["ResourceMappings"]);
            Assert.Contains("\"DatabaseName\":\"Finance\"", properties["ConnectionMappings"]);
            Assert.Contains($"\"ModelServerId\":\"{modelServerId}\"", properties["ConnectionMappings"]);
        }
    }
}
