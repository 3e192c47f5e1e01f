namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Display texts of <see cref="RelationshipCardinality"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.RelationshipText).
    /// </summary>
    public class RelationshipText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal RelationshipText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.RelationshipText", typeof(RelationshipText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string OneToMany => ResourceManager.GetString("OneToMany", resourceCulture);

        public static string ManyToOne => ResourceManager.GetString("ManyToOne", resourceCulture);

        public static string OneToOne => ResourceManager.GetString("OneToOne", resourceCulture);

        public static string ManyToMany => ResourceManager.GetString("ManyToMany", resourceCulture);
    }
}
