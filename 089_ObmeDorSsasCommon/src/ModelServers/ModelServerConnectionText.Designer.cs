namespace ObmeDor.Core.ModelServers
{
    /// <summary>
    /// Texts of the Analysis Services model servers' connection checks (065's and 066's cube servers, which name it under 048's namespace; text class,
    /// reads the ResourceManager names ObmeDor.Core.ModelServers.ModelServerConnectionText, shipped as
    /// ModelServerConnectionText.resx beside it).
    /// </summary>
    public class ModelServerConnectionText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ModelServerConnectionText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.ModelServers.ModelServerConnectionText", typeof(ModelServerConnectionText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Message_InsufficientAccessToCreateCubes => ResourceManager.GetString("Message_InsufficientAccessToCreateCubes", resourceCulture);

        public static string Message_SufficientAccessToCreateCubes => ResourceManager.GetString("Message_SufficientAccessToCreateCubes", resourceCulture);

        public static string Message_UnsupportedSqlServerVersionForModelCreation => ResourceManager.GetString("Message_UnsupportedSqlServerVersionForModelCreation", resourceCulture);
    }
}
