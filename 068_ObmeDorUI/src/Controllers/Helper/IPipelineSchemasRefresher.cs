/*
 * Offers two parameterless async schema operations, merging supplier source schema and refreshing
 * input schema, each returning job progress.
 */
using System.Threading.Tasks;
using ObmeDor.UI.Models;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPipelineSchemasRefresher
    {
        Task<FullJobProgressViewModel> MergeDataSupplierSourceSchema();
        Task<FullJobProgressViewModel> RefreshInputSchema();
    }
}
