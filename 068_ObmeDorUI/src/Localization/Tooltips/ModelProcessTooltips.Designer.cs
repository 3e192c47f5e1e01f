namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's model process tooltips, sent to the browser under their script key, read from the embedded ModelProcessTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.ModelProcessTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ModelProcessTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ModelProcessTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.ModelProcessTooltips", typeof(ModelProcessTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
