using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// A control shown in a pane of the multipane view. It asks to be closed through ClosePane
    /// (InvokeClosePane) and hears through PaneClosed that its pane was closed.
    /// </summary>
    public class PanedControl : BaseControl
    {
        public event EventHandler ClosePane;

        public event EventHandler PaneClosed;

        /// <summary>
        /// Style sheets the pane's content needs on the page.
        /// </summary>
        public virtual IEnumerable<IStyleSheet> ContentStyleSheets => Enumerable.Empty<IStyleSheet>();

        /// <summary>
        /// The ribbon tab (option item type) shown when the pane becomes active; null keeps the
        /// current tab.
        /// </summary>
        protected virtual Type PreferredRibbonTab => null;

        protected void InvokeClosePane()
        {
            ClosePane?.Invoke(this, EventArgs.Empty);
        }

        public void InvokePaneClosed()
        {
            PaneClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether the pane holding this control is the page's active pane (broadcast events are
        /// handled by the active pane's control only).
        /// </summary>
        protected bool IsActivePane
        {
            get
            {
                var pane = FindContainingPane();
                return pane != null && pane == MultipaneViewController.ForPageKey(PageKey.Current).ActivePane;
            }
        }

        /// <summary>
        /// The pane whose slot container holds this control; null when it is in none.
        /// </summary>
        public PortalPane FindContainingPane()
        {
            var containerId = Parent?.ClientID;
            return containerId == null
                ? null
                : MultipaneViewController.ForPageKey(PageKey.Current).Panes.FirstOrDefault(pane => pane.TargetControlClientId == containerId);
        }
    }
}
