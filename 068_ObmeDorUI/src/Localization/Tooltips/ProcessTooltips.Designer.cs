namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's process tooltips, sent to the browser under their script key, read from the embedded ProcessTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.ProcessTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ProcessTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ProcessTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.ProcessTooltips", typeof(ProcessTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
