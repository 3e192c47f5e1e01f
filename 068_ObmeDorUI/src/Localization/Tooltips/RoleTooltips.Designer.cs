namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's role tooltips, sent to the browser under their script key, read from the embedded RoleTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.RoleTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class RoleTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal RoleTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.RoleTooltips", typeof(RoleTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
