namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts
{
    /// <summary>
    /// The conflict resource's texts (the message asking to resolve conflicts first), read from the embedded ConflictResourceText resources
    /// (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts.ConflictResourceText.resources; written for the names the part reads).
    /// </summary>
    public class ConflictResourceText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ConflictResourceText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts.ConflictResourceText", typeof(ConflictResourceText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Message_ResolveConflictsBeforeContinuing => ResourceManager.GetString("Message_ResolveConflictsBeforeContinuing", Culture);
    }
}
