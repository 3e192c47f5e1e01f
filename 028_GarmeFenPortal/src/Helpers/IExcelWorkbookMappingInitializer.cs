using DocumentFormat.OpenXml.Packaging;
using GarmeFen.Portal.Controllers;
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Defines services for initializing Excel workbooks with resource mappings and query mappings.
    /// </summary>
    public interface IExcelWorkbookMappingInitializer
    {
        /// <summary>
        /// Initializes parameters in all Excel workbook pivot tables and pivot charts to use the resource ID and/or tabular connection string specified by mappings. 
        /// </summary>
        void PopulateMappingParameters(SpreadsheetDocument workbook, IEnumerable<WorkbookResourceMapping> resourceMappings, IEnumerable<WorkbookConnectionMapping> connectionMappings);
    }
}
