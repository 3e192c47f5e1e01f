/*
 * Gives the drill-through report editor its display texts as static properties, each reading one
 * key from an embedded resource table through one lazily built ResourceManager. Every read passes
 * the shared Culture, so the culture set before a read picks the localized value.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets
{
    /// <summary>
    /// Texts of the drill-through report editor and its summary, read from the embedded DrillThroughCellSetText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets.DrillThroughCellSetText.resources;
    /// plainest form: the names the code reads, in English, with {0}.. where the callers format them).
    /// </summary>
    public class DrillThroughCellSetText
    {
        /// <summary>
        /// Null until the first lookup, then the one manager reused by every property of this
        /// class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Every member is static, so no instance is needed; this constructor only keeps outside
        /// code from creating one.
        /// </summary>
        internal DrillThroughCellSetText()
        {
        }

        /// <summary>
        /// The base name must match the embedded manifest name minus .resources, or lookups throw
        /// MissingManifestResourceException.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets.DrillThroughCellSetText", typeof(DrillThroughCellSetText).Assembly);

        /// <summary>
        /// When null, lookups use the thread's CurrentUICulture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Description_Columns => ResourceManager.GetString("Description_Columns", Culture);
        public static string Description_MeasureGroup => ResourceManager.GetString("Description_MeasureGroup", Culture);
        public static string Error_SlicersCanOnlyBeMovedToFilters => ResourceManager.GetString("Error_SlicersCanOnlyBeMovedToFilters", Culture);
        public static string Error_TabsCannotMoveBetweenDrillThroughPlaceholders => ResourceManager.GetString("Error_TabsCannotMoveBetweenDrillThroughPlaceholders", Culture);
        public static string Label_ClearColumns => ResourceManager.GetString("Label_ClearColumns", Culture);
        public static string Label_MaxResults => ResourceManager.GetString("Label_MaxResults", Culture);
        public static string Label_MeasureGroup => ResourceManager.GetString("Label_MeasureGroup", Culture);
        public static string ToolTip_ClearColumns => ResourceManager.GetString("ToolTip_ClearColumns", Culture);
        /// <summary>
        /// A key absent from every fallback table returns null here instead of throwing.
        /// </summary>
        public static string ToolTip_MaxResults => ResourceManager.GetString("ToolTip_MaxResults", Culture);
    }
}
