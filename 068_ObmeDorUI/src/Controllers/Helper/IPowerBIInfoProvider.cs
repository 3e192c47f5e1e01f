/*
 * Asynchronously fetches a Power BI dataset URL string, taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPowerBIInfoProvider
    {
        Task<string> GetDataSetUrl(CancellationToken cancellationToken);
    }
}
