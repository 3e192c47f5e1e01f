/*
 * Carries the navigation pane config to handlers; the value is set once, in the constructor.
 */
namespace GarmeFen.Portal.Controls
{
    public class NavigationPaneViewChangedEventArgs : EventArgs
    {
        public NavigationPaneViewChangedEventArgs(NavigationPaneConfig config)
        {
            Config = config;
        }

        public NavigationPaneConfig Config { get; }
    }
}
