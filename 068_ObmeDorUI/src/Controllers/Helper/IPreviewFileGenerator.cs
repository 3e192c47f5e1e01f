/*
 * Turns a pending preview data task plus a preview name into an MVC ActionResult asynchronously;
 * the two overloads accept either sampled tables or tables that carry source columns.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPreviewFileGenerator
    {
        Task<ActionResult> GeneratePreviewFile(Task<SampledDataTable> dataTask, string previewName);
        Task<ActionResult> GeneratePreviewFile(Task<DataTableWithSourceColumns> dataTask, string previewName);
    }
}
