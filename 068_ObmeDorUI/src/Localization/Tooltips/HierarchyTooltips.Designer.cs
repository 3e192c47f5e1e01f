namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's hierarchy tooltips, sent to the browser under their script key, read from the embedded HierarchyTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.HierarchyTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class HierarchyTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal HierarchyTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.HierarchyTooltips", typeof(HierarchyTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
