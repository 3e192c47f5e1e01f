namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's job texts, sent to the browser as a client text collection, read from the embedded JobText resources (manifest name ObmeDor.UI.Localization.JobText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class JobText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal JobText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.JobText", typeof(JobText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
