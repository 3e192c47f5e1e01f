/*
 * Declares an asynchronous lookup of the latest content version id for a key, filtered by
 * ContentStatus; the Maybe result may hold no value.
 */
using System.Threading.Tasks;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.OnlineContent
{
    public interface ILatestOnlineContentProvider
    {
        Task<Maybe<ContentVersionId>> ContentVersionId(string key, ContentStatus contentStatus);
    }
}
