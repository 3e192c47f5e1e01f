namespace Setup.WindowsFeatures
{
    /// <summary>
    /// Snapshot of one feature's state as read from DISM; it is not updated after enabling.
    /// </summary>
    public class FeatureInfo
    {
        public FeatureInfo(string name, string displayName, string description, bool enabled, bool restartRequired)
        {
            Name = name;
            DisplayName = displayName;
            Description = description;
            Enabled = enabled;
            RestartRequired = restartRequired;
        }

        public string Name { get; }
        public string DisplayName { get; }
        public string Description { get; }
        /// <summary>
        /// Also true while an install is pending a restart.
        /// </summary>
        public bool Enabled { get; } // True if the feature is enabled
        /// <summary>
        /// When true, Enabled is also true.
        /// </summary>
        public bool RestartRequired { get; } // True when the windows requires a restart
    }
}
