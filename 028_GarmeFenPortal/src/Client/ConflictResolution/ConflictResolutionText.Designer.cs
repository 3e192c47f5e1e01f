namespace GarmeFen.Portal.Client.ConflictResolution
{
    /// <summary>
    /// The client conflict resolution's texts, sent to the browser by the portal's client text provider, read from the embedded ConflictResolutionText resources
    /// (manifest name GarmeFen.Portal.Client.ConflictResolution.ConflictResolutionText.resources; written for the names the part reads).
    /// </summary>
    public class ConflictResolutionText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ConflictResolutionText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.ConflictResolution.ConflictResolutionText", typeof(ConflictResolutionText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
