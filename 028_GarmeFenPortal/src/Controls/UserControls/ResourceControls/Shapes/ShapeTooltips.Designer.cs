namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes
{
    /// <summary>
    /// The shape editor's tooltips, sent to the browser under their script namespace, read from the embedded ShapeTooltips resources
    /// (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes.ShapeTooltips.resources; the client script that names the texts is not in the tree).
    /// </summary>
    public class ShapeTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ShapeTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes.ShapeTooltips", typeof(ShapeTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
