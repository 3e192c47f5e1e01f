namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's relationship tooltips, sent to the browser under their script key, read from the embedded RelationshipTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.RelationshipTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class RelationshipTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal RelationshipTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.RelationshipTooltips", typeof(RelationshipTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
