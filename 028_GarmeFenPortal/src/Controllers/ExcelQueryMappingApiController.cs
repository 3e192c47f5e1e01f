using DocumentFormat.OpenXml.Packaging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource;
using GarmeFen.Portal.Helpers;
using Pelvazo.Text;
using Pelvazo.Web.Core.Routing;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NuGet;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Handles API requests to perform actions on Excel workbooks on behalf of API users.
    /// </summary>
    [PelvazoRoute(null, AllowApiUser = true, SingleOrganization = true)]
    public class ExcelQueryMappingApiController : Controller
    {
        private IExcelWorkbookMappingInitializer excelWorkbookMappingInitializer;
        private IResourceLoader<string> resourceLoader;
        private IModelCubeConnectionResolver modelCubeConnectionResolver;
        private ConnectionPresenter connectionPresenter;

        /// <summary>
        /// Constructs a new Excel query mapping API controller with the specified dependencies.
        /// </summary>
        public ExcelQueryMappingApiController(
            IExcelWorkbookMappingInitializer excelWorkbookMappingInitializer,
            IResourceLoader<string> resourceLoader,
            IModelCubeConnectionResolver modelCubeConnectionResolver,
            ConnectionPresenter connectionPresenter)
        {
            this.excelWorkbookMappingInitializer = excelWorkbookMappingInitializer;
            this.resourceLoader = resourceLoader;
            this.modelCubeConnectionResolver = modelCubeConnectionResolver;
            this.connectionPresenter = connectionPresenter;
        }

        /// <summary>
        /// Initializes parameters in all Excel pivot tables and pivot charts to use the resource ID and/or tabular connection string specified in the form values. 
        /// Returns the resulting workbook.
        /// </summary>
        [HttpPost]
        public FileContentResult MapWorkbook(HttpPostedFileBase workbook)
        {
            if (workbook == null)
                throw new BadRequestException(@"Workbook form part must be keyed ""workbook""");

            // SpreadsheetDocument needs a seekable, writable stream; the upload stream is copied
            // into memory so the package can be edited in place and read back afterwards.
            using (var memoryStream = new MemoryStream())
            {
                // Copy the file to an in-memory copy.
                workbook.InputStream.CopyTo(memoryStream);

                // Modify the file.
                using (var output = SpreadsheetDocument.Open(memoryStream, isEditable: true))
                {
                    // The list is materialized once so the lazy iterator, and its resource and
                    // model-server lookups, runs a single time rather than once per OfType pass
                    // below.
                    var mappings = ResolvedMappings(Request.Form).ToList();
                    var errors = mappings.OfType<WorkbookMappingError>().ToList();
                    // Any unresolved field rejects the whole request before the workbook is
                    // touched, so partial mappings are never applied.
                    if (errors.Any())
                        throw new BadRequestException("Failed to map workbook: " + errors.Select(e => (e.WorkbookKey, e.Error)).Join(", "));

                    excelWorkbookMappingInitializer.PopulateMappingParameters(output,
                        mappings.OfType<WorkbookResourceMapping>(), mappings.OfType<WorkbookConnectionMapping>());

                }

                // This read happens after the document is disposed, so its saved changes are in
                // the stream; ToArray copies the whole buffer regardless of position.
                return File(memoryStream.ToArray(), contentType: "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            }
        }

        /// <summary>
        /// Iterates through the provided form values and attempts to resolve IDs to resource mappings and connection mappings. 
        /// </summary>
        private IEnumerable<WorkbookMapping> ResolvedMappings(System.Collections.Specialized.NameValueCollection form)
        {
            // Every form key is treated as a workbook key whose value names a resource; no key is
            // skipped, so the form must carry only mapping fields besides the file part.
            foreach (string key in form.Keys)
            {
                var resourceProperties = resourceLoader.GetResourceProperties(Request.Form[key]);
                if (resourceProperties == null)
                {
                    yield return new WorkbookMappingError(key, "failed to find resource");
                }
                else if (resourceProperties.ResourceType == "Analysis")
                {
                    yield return new WorkbookResourceMapping(key, resourceProperties.Id);
                }
                else
                {
                    // Resources other than analyses count as models only when a model cube
                    // resolves for them; anything else becomes an error.
                    var cubeInfo = modelCubeConnectionResolver.ResolveModelCube(resourceProperties.Id);
                    if (cubeInfo != null)
                    {
                        // SingleOrDefault throws if the server lists the same database key twice;
                        // when none matches, the default pair has a null key and the error branch
                        // below is taken.
                        var databaseInfo = connectionPresenter.Databases(cubeInfo.ModelServerId).SingleOrDefault(d => d.Key == cubeInfo.Database);
                        yield return !databaseInfo.Key.IsNullOrEmpty() ?
                            new WorkbookConnectionMapping(key, cubeInfo.ModelServerId, databaseInfo.Key, databaseInfo.Value) :
                            new WorkbookMappingError(key, "model missing from model server");
                    }
                    else
                    {
                        yield return new WorkbookMappingError(key, "resource is invalid type");
                    }
                }
            }
        }
    }
}
