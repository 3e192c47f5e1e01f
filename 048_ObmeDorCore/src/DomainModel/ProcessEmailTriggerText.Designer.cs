namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// Display texts of <see cref="ProcessEmailTrigger"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.ProcessEmailTriggerText).
    /// </summary>
    public class ProcessEmailTriggerText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ProcessEmailTriggerText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.ProcessEmailTriggerText", typeof(ProcessEmailTriggerText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Never => ResourceManager.GetString("Never", resourceCulture);

        public static string Failure => ResourceManager.GetString("Failure", resourceCulture);

        public static string Always => ResourceManager.GetString("Always", resourceCulture);
    }
}
