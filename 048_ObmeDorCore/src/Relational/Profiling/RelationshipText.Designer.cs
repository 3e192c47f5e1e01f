namespace ObmeDor.Core.Relational.Profiling
{
    /// <summary>
    /// Display texts of <see cref="RelationshipOrigin"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.Relational.Profiling.RelationshipText).
    /// </summary>
    public class RelationshipText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal RelationshipText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Relational.Profiling.RelationshipText", typeof(RelationshipText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string None => ResourceManager.GetString("RelationshipOrigin_None", resourceCulture);

        public static string FromProfiling => ResourceManager.GetString("RelationshipOrigin_FromProfiling", resourceCulture);

        public static string FromDataSource => ResourceManager.GetString("RelationshipOrigin_FromDataSource", resourceCulture);

        public static string UserAdded => ResourceManager.GetString("RelationshipOrigin_UserAdded", resourceCulture);
    }
}
