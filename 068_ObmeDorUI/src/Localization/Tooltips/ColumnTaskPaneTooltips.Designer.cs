namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's column task pane tooltips, sent to the browser under their script key, read from the embedded ColumnTaskPaneTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.ColumnTaskPaneTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ColumnTaskPaneTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ColumnTaskPaneTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.ColumnTaskPaneTooltips", typeof(ColumnTaskPaneTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
