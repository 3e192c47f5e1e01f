/*
 * Asynchronously downloads solution content, either by solution key and content status or by a
 * specific content version id with a released-only flag.
 */
using System.Threading.Tasks;
using Pelvazo.Web.Core.OnlineContent;
using GalveDor.Core.ContentModels.V2;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionResourceProvider
    {
        Task<DownloadContentVersion> DownloadContent(
            string solutionKey,
            ContentStatus contentStatus);

        Task<DownloadContentVersion> DownloadContent(ContentVersionId contentVersionId, bool releasedOnly);
    }
}
