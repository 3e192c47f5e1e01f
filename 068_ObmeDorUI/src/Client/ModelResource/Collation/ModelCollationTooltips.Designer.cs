namespace ObmeDor.UI.Client.ModelResource.Collation
{
    /// <summary>
    /// The modeller's model collation tooltips, sent to the browser under their script key, read from the embedded ModelCollationTooltips resources (manifest name ObmeDor.UI.Client.ModelResource.Collation.ModelCollationTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ModelCollationTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ModelCollationTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Client.ModelResource.Collation.ModelCollationTooltips", typeof(ModelCollationTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
