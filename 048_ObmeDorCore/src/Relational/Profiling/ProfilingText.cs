namespace ObmeDor.Core.Relational.Profiling
{
    /// <summary>
    /// Caption and description of the profiling timeout setting (ProfilingTimeoutInSecondsSetting) (text class; reads the ResourceManager names ObmeDor.Core.Relational.Profiling.ProfilingText, shipped as ProfilingText.resx). Written from its callers.
    /// </summary>
    public class ProfilingText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ProfilingText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Relational.Profiling.ProfilingText", typeof(ProfilingText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ProfilingTimeoutInSecondsCaption => ResourceManager.GetString("ProfilingTimeoutInSecondsCaption", Culture);
        public static string ProfilingTimeoutInSecondsDescription => ResourceManager.GetString("ProfilingTimeoutInSecondsDescription", Culture);
    }
}
