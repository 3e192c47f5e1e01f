namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets
{
    /// <summary>
    /// Texts of the named set editor and its summary, read from the embedded NamedSetText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets.NamedSetText.resources;
    /// plainest form: the names the code reads, in English, with {0}.. where the callers format them).
    /// </summary>
    public class NamedSetText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal NamedSetText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets.NamedSetText", typeof(NamedSetText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Error_HierarchyOnlyAsParents => ResourceManager.GetString("Error_HierarchyOnlyAsParents", Culture);
        public static string Label_ParentHierarchy => ResourceManager.GetString("Label_ParentHierarchy", Culture);
    }
}
