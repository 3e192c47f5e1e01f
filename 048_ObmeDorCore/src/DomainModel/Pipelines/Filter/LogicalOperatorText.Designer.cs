namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    /// <summary>
    /// Display texts of <see cref="LogicalOperator"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.Filter.LogicalOperatorText).
    /// </summary>
    public class LogicalOperatorText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal LogicalOperatorText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Filter.LogicalOperatorText", typeof(LogicalOperatorText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string And => ResourceManager.GetString("And", resourceCulture);

        public static string Or => ResourceManager.GetString("Or", resourceCulture);
    }
}
