namespace ObmeDor.Core.DomainModel.Updaters
{
    /// <summary>
    /// Default name of a new parameter (AddParameterUpdater makes it unique) (text class; reads the ResourceManager names ObmeDor.Core.DomainModel.Updaters.ParameterText, shipped as ParameterText.resx). Written from its callers.
    /// </summary>
    public class ParameterText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ParameterText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Updaters.ParameterText", typeof(ParameterText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string NewParameterDefaultName => ResourceManager.GetString("NewParameterDefaultName", Culture);
    }
}
