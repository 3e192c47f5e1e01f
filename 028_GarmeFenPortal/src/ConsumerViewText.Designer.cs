namespace GarmeFen.Portal
{
    /// <summary>
    /// The consumer view's texts, sent to the browser by the portal's client text provider, read from the embedded ConsumerViewText resources
    /// (manifest name GarmeFen.Portal.ConsumerViewText.resources; written for the names the part reads).
    /// </summary>
    public class ConsumerViewText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ConsumerViewText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.ConsumerViewText", typeof(ConsumerViewText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
