using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Navigation pane changes (their arguments carry the pane's NavigationPaneConfig).
    /// </summary>
    public partial class EventManager
    {
        public event EventHandler<NavigationPaneViewChangedEventArgs> NavigationPaneViewChanged;

        public void InvokeNavigationPaneViewChanged(object sender, NavigationPaneConfig config) =>
            NavigationPaneViewChanged?.Invoke(sender, new NavigationPaneViewChangedEventArgs(config));
    }
}
