/*
 * Placeholder view state; each read of ViewStateKey creates a new key object.
 */
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public class NullViewState : IViewState
    {
        public ViewStateKey ViewStateKey => new ViewStateKey(string.Empty);
    }
}
