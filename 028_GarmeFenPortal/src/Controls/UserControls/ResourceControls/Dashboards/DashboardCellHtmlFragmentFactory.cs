using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// A dashboard cell's HTML: the fragment the subclass renders for the cell's size, wrapped in the cell resource's
    /// content class so the resource's style sheets apply to it.
    /// </summary>
    public abstract class DashboardCellHtmlFragmentFactory : IDashboardCellHtmlFragmentFactory
    {
        private readonly IResourceContentIdentifier _resourceContentIdentifier;
        private readonly IWrappedHtmlFragmentFactory _wrappedHtmlFragmentFactory;

        protected DashboardCellHtmlFragmentFactory(IResourceContentIdentifier resourceContentIdentifier, IWrappedHtmlFragmentFactory wrappedHtmlFragmentFactory)
        {
            _resourceContentIdentifier = resourceContentIdentifier;
            _wrappedHtmlFragmentFactory = wrappedHtmlFragmentFactory;
        }

        public IScriptedHtmlFragment Create(Size<Pixels> cellSize) =>
            _wrappedHtmlFragmentFactory.Create(RenderFragment(cellSize), _resourceContentIdentifier.Class);

        protected abstract IScriptedHtmlFragment RenderFragment(Size<Pixels> cellSize);
    }
}
