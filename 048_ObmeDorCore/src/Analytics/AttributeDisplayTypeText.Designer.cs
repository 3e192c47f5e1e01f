namespace ObmeDor.Core.Analytics
{
    /// <summary>
    /// Display texts of <see cref="AttributeDisplayType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.Analytics.AttributeDisplayTypeText).
    /// </summary>
    public class AttributeDisplayTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AttributeDisplayTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Analytics.AttributeDisplayTypeText", typeof(AttributeDisplayTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Attribute => ResourceManager.GetString("Attribute", resourceCulture);

        public static string Level => ResourceManager.GetString("Level", resourceCulture);

        public static string Hierarchy => ResourceManager.GetString("Hierarchy", resourceCulture);

        public static string MemberProperty => ResourceManager.GetString("MemberProperty", resourceCulture);

        public static string ParentChildHierarchy => ResourceManager.GetString("ParentChildHierarchy", resourceCulture);

        public static string Drillthrough => ResourceManager.GetString("Drillthrough", resourceCulture);
    }
}
