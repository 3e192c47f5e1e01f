using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau
{
    internal static partial class PublishedWorkbook
    {
        private static FSharpOption<XmlElement> OptionalChild(XmlElement element, string name) =>
            XmlRuntime.ConvertOptional(element, name, child => child);

        private static XmlElement[] Children(XmlElement element, string name) =>
            XmlRuntime.ConvertArray(element, name, child => child);

        /// <summary>
        /// The "repository-location" child of a workbook, worksheet or data source.
        /// </summary>
        private static FSharpOption<XmlElement> GetRepositoryLocation(XmlElement element) => OptionalChild(element, "repository-location");

        private static FSharpOption<XmlElement> GetWorkbookChild(XmlElement workbook) => OptionalChild(workbook, "repository-location");

        private static FSharpOption<XmlElement> GetRepositoryLocationOption(XmlElement workbook) => OptionalChild(workbook, "repository-location");

        /// <summary>
        /// The "datasources" child of a worksheet's table/view.
        /// </summary>
        private static FSharpOption<XmlElement> GetOptionalElement(XmlElement view) => OptionalChild(view, "datasources");

        /// <summary>
        /// The "datasource" references in a worksheet view's "datasources".
        /// </summary>
        private static XmlElement[] GetElements(XmlElement datasources) => Children(datasources, "datasource");

        private static FSharpOption<XmlElement> GetNamedConnections(XmlElement connection) => OptionalChild(connection, "named-connections");

        private static FSharpOption<XmlElement> GetRelation(XmlElement connection) => OptionalChild(connection, "relation");

        private static FSharpOption<XmlElement> GetDatasourceConnection(XmlElement datasource) => OptionalChild(datasource, "connection");

        private static FSharpOption<XmlElement> GetExtract(XmlElement datasource) => OptionalChild(datasource, "extract");

        /// <summary>
        /// The "datasource" children of the workbook's "datasources".
        /// </summary>
        private static XmlElement[] GetDatasourceElements(XmlElement datasources) => Children(datasources, "datasource");

        /// <summary>
        /// The "worksheet" children of the workbook's "worksheets".
        /// </summary>
        private static XmlElement[] GetWorksheetElements(XmlElement worksheets) => Children(worksheets, "worksheet");
    }
}
