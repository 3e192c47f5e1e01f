namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's model server tooltips, sent to the browser under their script key, read from the embedded ModelServerTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.ModelServerTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ModelServerTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ModelServerTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.ModelServerTooltips", typeof(ModelServerTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
