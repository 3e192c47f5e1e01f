namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    /// <summary>
    /// Display texts of <see cref="TaskFailureReasonCategory"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Processing.FailureReasons.TaskFailureReasonCategoryText).
    /// </summary>
    public class TaskFailureReasonCategoryText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal TaskFailureReasonCategoryText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Processing.FailureReasons.TaskFailureReasonCategoryText", typeof(TaskFailureReasonCategoryText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Model => ResourceManager.GetString("Model", resourceCulture);

        public static string Environment => ResourceManager.GetString("Environment", resourceCulture);

        public static string Data => ResourceManager.GetString("Data", resourceCulture);

        public static string Source => ResourceManager.GetString("Source", resourceCulture);

        public static string Unknown => ResourceManager.GetString("Unknown", resourceCulture);

        public static string Gateway => ResourceManager.GetString("Gateway", resourceCulture);

        public static string License => ResourceManager.GetString("License", resourceCulture);
    }
}
