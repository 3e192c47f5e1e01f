namespace GarmeFen.Portal.Client.NotificationHub
{
    /// <summary>
    /// The client notification hub's texts, sent to the browser by the portal's client text provider, read from the embedded NotificationText resources
    /// (manifest name GarmeFen.Portal.Client.NotificationHub.NotificationText.resources; written for the names the part reads).
    /// </summary>
    public class NotificationText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal NotificationText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.NotificationHub.NotificationText", typeof(NotificationText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
