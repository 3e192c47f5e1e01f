namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    /// <summary>
    /// Texts read as SimpleSlicerText.X, from the embedded SimpleSlicerText resources (manifest name GarmeFen.Portal.Controls.SimpleSlicers.SimpleSlicerText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class SimpleSlicerText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal SimpleSlicerText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.SimpleSlicers.SimpleSlicerText", typeof(SimpleSlicerText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_NoSlices => ResourceManager.GetString("Label_NoSlices", Culture);
        public static string Label_SliceLimitExceeded => ResourceManager.GetString("Label_SliceLimitExceeded", Culture);
        public static string Label_SliceType => ResourceManager.GetString("Label_SliceType", Culture);
        public static string Tooltip_NotSupported => ResourceManager.GetString("Tooltip_NotSupported", Culture);
    }
}
