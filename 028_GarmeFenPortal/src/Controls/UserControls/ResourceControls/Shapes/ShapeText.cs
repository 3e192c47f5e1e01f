namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes
{
    /// <summary>
    /// Texts of the shape file view and its summary, read from the embedded ShapeText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes.ShapeText.resources;
    /// plainest form: the names the code reads, in English, with {0}.. where the callers format them).
    /// </summary>
    public class ShapeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ShapeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes.ShapeText", typeof(ShapeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_InvalidFile => ResourceManager.GetString("Label_InvalidFile", Culture);
        public static string Label_KeyProperty => ResourceManager.GetString("Label_KeyProperty", Culture);
        public static string Label_Null => ResourceManager.GetString("Label_Null", Culture);
    }
}
