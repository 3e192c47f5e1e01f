/*
 * Finds one known web extension in an Open XML workbook and appends a set of properties to its
 * property bag: task pane auto-show, the external URL as initial data hub URI, the resource and
 * connection mappings, and a refresh-queries-on-connect flag. The workbook is then saved.
 * Registered as a single instance, it keeps only the injected external URL, so one instance serves
 * every call.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using DocumentFormat.OpenXml.Packaging;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Presentation.PivotTables.Renderer;
using Pelvazo.Text;
using ResourceMapping = GarmeFen.Presentation.PivotTables.Renderer.ResourceMapping;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IExcelWorkbookMappingInitializer) })]
    public class ExcelWorkbookMappingInitializer : IExcelWorkbookMappingInitializer
    {
        private readonly ExternalUrl externalUrl;

        public ExcelWorkbookMappingInitializer(ExternalUrl externalUrl)
        {
            this.externalUrl = externalUrl;
        }

        // Changes the passed document in place and saves it; each mapping sequence is enumerated
        // once, into a list, while building the properties.
        public void PopulateMappingParameters(
            SpreadsheetDocument workbook,
            IEnumerable<WorkbookResourceMapping> resourceMappings,
            IEnumerable<WorkbookConnectionMapping> connectionMappings)
        {
            // Trying to locate Pelvazo Live for Excel in workbook's web extension parts
            string[] pelvazoStoreIds = new[]
            {
                "ad582eee-85f1-4ccb-bd3f-81b6536958d7",
                "WA200007967"
            };

            // A workbook with no task pane part gives null through ?. and leads to the
            // missing-extension exception; IDs compare ignoring case, and SingleOrDefault throws
            // if more than one part matches.
            var pelvazoWebExtensionPart =
                workbook
                .WebExTaskpanesPart?
                .WebExtensionParts
                .SingleOrDefault(e =>
                    pelvazoStoreIds.Any(e1 =>
                        e1.EqualsIgnoreCase((string)e.WebExtension.WebExtensionStoreReference.Id)));

            if (pelvazoWebExtensionPart == null)
                throw new WorkbookMissingPelvazoLiveException();

            // Append adds these after any properties already in the bag and removes none.
            pelvazoWebExtensionPart
                .WebExtension
                .WebExtensionPropertyBag
                .Append(
                    ExcelWebExtensionPropertyProvider.AutoShowTaskPane(),
                    ExcelWebExtensionPropertyProvider.InitialDataHubUri(externalUrl.Value),
                    ExcelWebExtensionPropertyProvider.ResourceMappings(
                        resourceMappings.Select(m => new ResourceMapping(m.WorkbookKey, m.MappedResource)).ToList()),
                    ExcelWebExtensionPropertyProvider.ConnectionMappings(
                        connectionMappings
                            .Select(m => new ConnectionMapping(m.WorkbookKey, m.ModelServerId, m.DatabaseName, m.CubeCaption)).ToList()),
                    ExcelWebExtensionPropertyProvider.RefreshQueriesOnConnect());

            workbook.Save();
        }
    }
}
