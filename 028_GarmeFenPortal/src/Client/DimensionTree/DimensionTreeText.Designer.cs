namespace GarmeFen.Portal.Client.DimensionTree
{
    /// <summary>
    /// The client dimension tree's texts (the warning when a cube can't be queried), read from the embedded DimensionTreeText resources
    /// (manifest name GarmeFen.Portal.Client.DimensionTree.DimensionTreeText.resources; written for the names the part reads).
    /// </summary>
    public class DimensionTreeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DimensionTreeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.DimensionTree.DimensionTreeText", typeof(DimensionTreeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Warning_UnableToQueryCube => ResourceManager.GetString("Warning_UnableToQueryCube", Culture);
    }
}
