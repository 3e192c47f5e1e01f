namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    /// <summary>
    /// Display texts of <see cref="OperatorType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.Filter.OperatorTypeText).
    /// </summary>
    public class OperatorTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OperatorTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Filter.OperatorTypeText", typeof(OperatorTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Equal => ResourceManager.GetString("Equal", resourceCulture);

        public static string GreaterThan => ResourceManager.GetString("GreaterThan", resourceCulture);

        public static string GreaterThanOrEqual => ResourceManager.GetString("GreaterThanOrEqual", resourceCulture);

        public static string LessThan => ResourceManager.GetString("LessThan", resourceCulture);

        public static string LessThanOrEqual => ResourceManager.GetString("LessThanOrEqual", resourceCulture);

        public static string Contains => ResourceManager.GetString("Contains", resourceCulture);

        public static string StartsWith => ResourceManager.GetString("StartsWith", resourceCulture);

        public static string EndsWith => ResourceManager.GetString("EndsWith", resourceCulture);

        public static string HasValue => ResourceManager.GetString("HasValue", resourceCulture);

        public static string IsNull => ResourceManager.GetString("IsNull", resourceCulture);

        public static string IsNotNull => ResourceManager.GetString("IsNotNull", resourceCulture);

        public static string IsEmpty => ResourceManager.GetString("IsEmpty", resourceCulture);

        public static string In => ResourceManager.GetString("In", resourceCulture);
    }
}
