/*
 * Stores view states under a string key, with load, save and delete operations.
 */
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public interface IViewStateRepository
    {
        IViewState  Load(string key);
        void        Save(string key, IViewState viewState);
        void        Delete(string key);
    }
}
