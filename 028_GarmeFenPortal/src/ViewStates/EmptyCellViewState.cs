/*
 * View state with no resource: Resource is always null, and only the key and an initially empty
 * theme stack are kept, so theme overrides can still be added.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class EmptyCellViewState : IResourceViewState
    {
        private readonly ThemeStack _themeOverrides;

        public EmptyCellViewState(ViewStateKey viewStateKey)
        {
            ViewStateKey = viewStateKey;
            _themeOverrides = new ThemeStack();
        }

        public ViewStateKey ViewStateKey { get; }
        public ThemeStack ThemeOverrides => _themeOverrides;
        /// <summary>
        /// Callers reading Resource must handle null.
        /// </summary>
        public Resource Resource => null;
    }
}
