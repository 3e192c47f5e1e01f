using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2013.WebExtension;
using DocumentFormat.OpenXml.Office2013.WebExtentionPane;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// The "Pelvazo live excel" download (DownloadController.PelvazoLiveExcel): an empty workbook carrying the
    /// Pelvazo Live for Excel add-in, whose task pane opens with the workbook, connects to this portal and maps the
    /// resource (its property bag written by <see cref="ExcelWorkbookMappingInitializer"/>, keyed by the resource name).
    /// </summary>
    public class PelvazoLiveExcelFile : IFile
    {
        // The add-in's Office Store asset id, one of the two ExcelWorkbookMappingInitializer looks for.
        private const string PelvazoLiveStoreId = "WA200007967";

        public PelvazoLiveExcelFile(Resource resource, ExternalUrl externalUrl)
        {
            FileName = resource.Name.Value.EscapeForWindowsFileName() + ".xlsx";
            using (var stream = new MemoryStream())
            {
                using (var workbook = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
                {
                    var workbookPart = workbook.AddWorkbookPart();
                    var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    worksheetPart.Worksheet = new Worksheet(new SheetData());
                    workbookPart.Workbook = new Workbook(new Sheets(new Sheet { Name = "Sheet1", SheetId = 1U, Id = workbookPart.GetIdOfPart(worksheetPart) }));

                    var taskpanesPart = workbook.AddWebExTaskpanesPart();
                    var extensionPart = taskpanesPart.AddNewPart<WebExtensionPart>();
                    extensionPart.WebExtension = new WebExtension(
                        new WebExtensionStoreReference { Id = PelvazoLiveStoreId, Version = "1.0.0.0", Store = "en-US", StoreType = "OMEX" },
                        new WebExtensionReferenceList(), new WebExtensionPropertyBag(), new WebExtensionBindingList())
                    { Id = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}" };
                    taskpanesPart.Taskpanes = new Taskpanes(new WebExtensionTaskpane(
                        new WebExtensionPartReference { Id = taskpanesPart.GetIdOfPart(extensionPart) })
                    { DockState = "right", Visibility = true, Width = 350D, Row = 1U });

                    new ExcelWorkbookMappingInitializer(externalUrl).PopulateMappingParameters(workbook,
                        [new WorkbookResourceMapping(resource.Name.Value, resource.Id)], []);
                }
                Data = stream.ToArray();
            }
        }

        public string FileName { get; }

        public byte[] Data { get; }

        public string MimeType => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
    }
}
