using System.Collections.Generic;
using DocumentFormat.OpenXml.Office2013.WebExtension;
using Newtonsoft.Json;

namespace GarmeFen.Presentation.PivotTables.Renderer
{
    /// <summary>
    /// The properties written into the Pelvazo Live for Excel add-in's property bag (a workbook's web extension part;
    /// 028's ExcelWorkbookMappingInitializer). An add-in reads its property bag as its document settings, each value
    /// stored as JSON; <c>Office.AutoShowTaskpaneWithDocument</c> is Office's own setting that opens the add-in's task
    /// pane with the workbook.
    /// </summary>
    public static class ExcelWebExtensionPropertyProvider
    {
        public static WebExtensionProperty AutoShowTaskPane() => Property("Office.AutoShowTaskpaneWithDocument", true);

        /// <summary>The portal the add-in connects to when the workbook opens.</summary>
        public static WebExtensionProperty InitialDataHubUri(string uri) => Property(nameof(InitialDataHubUri), uri);

        /// <summary>The workbook keys mapped to analysis resources.</summary>
        public static WebExtensionProperty ResourceMappings(IReadOnlyList<ResourceMapping> mappings) => Property(nameof(ResourceMappings), mappings);

        /// <summary>The workbook keys mapped to model cubes.</summary>
        public static WebExtensionProperty ConnectionMappings(IReadOnlyList<ConnectionMapping> mappings) => Property(nameof(ConnectionMappings), mappings);

        /// <summary>Asks the add-in to refresh the workbook's queries once it has connected.</summary>
        public static WebExtensionProperty RefreshQueriesOnConnect() => Property(nameof(RefreshQueriesOnConnect), true);

        static WebExtensionProperty Property(string name, object value) =>
            new WebExtensionProperty { Name = name, Value = JsonConvert.SerializeObject(value) };
    }
}
