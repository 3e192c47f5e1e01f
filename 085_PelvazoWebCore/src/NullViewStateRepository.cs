/*
 * A repository that keeps nothing: Load returns a fresh NullViewState for any key, and Save and
 * Delete do nothing.
 */
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public class NullViewStateRepository : IViewStateRepository
    {
        public IViewState Load(string key)
        {
            return new NullViewState();
        }

        public void Save(string key, IViewState viewState)
        {
        }

        public void Delete(string key)
        {
        }
    }
}
