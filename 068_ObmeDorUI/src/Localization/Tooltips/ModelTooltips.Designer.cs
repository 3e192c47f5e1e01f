namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's model tooltips, sent to the browser under their script key, read from the embedded ModelTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.ModelTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ModelTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ModelTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.ModelTooltips", typeof(ModelTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
