namespace Pelvazo.Web.Core.Settings
{
    public interface ISettingsPageChanger
    {
        /// <summary>
        /// Replaces the currently displayed settings tab with the requested tab contents. This does not change tabs.
        /// </summary>
        void ChangeTabContents(SettingsOpenPaneInfo paneInfo);

        /// <summary>
        /// This creates a new tab and opens it
        /// </summary>
        void OpenNewPane(SettingsOpenPaneInfo paneInfo);

        /// <summary>
        /// Opens a new pane for background tasks.
        /// </summary>
        void OpenNewBackgroundTasksPane(SettingsOpenPaneInfo paneInfo);

        /// <summary>
        /// Reuses a pane that is already open, or opens a new one.
        /// </summary>
        void OpenExistingOrNewPane(SettingsOpenPaneInfo paneInfo);

        /// <summary>
        /// The same as the above, but for a React pane.
        /// </summary>
        void OpenExistingOrNewReactPane(SettingsOpenPaneInfo paneInfo);
    }
}
