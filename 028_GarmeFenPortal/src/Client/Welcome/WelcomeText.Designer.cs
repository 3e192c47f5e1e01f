namespace GarmeFen.Portal.Client.Welcome
{
    /// <summary>
    /// The welcome pane's texts (its caption), sent to the browser by the portal's client text provider, read from the embedded WelcomeText resources
    /// (manifest name GarmeFen.Portal.Client.Welcome.WelcomeText.resources; written for the names the part reads).
    /// </summary>
    public class WelcomeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal WelcomeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.Welcome.WelcomeText", typeof(WelcomeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_Welcome => ResourceManager.GetString("Label_Welcome", Culture);
    }
}
