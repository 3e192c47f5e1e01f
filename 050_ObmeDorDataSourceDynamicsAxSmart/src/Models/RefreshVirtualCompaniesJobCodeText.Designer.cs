namespace ObmeDor.DataSource.DynamicsAx.Smart.Models
{
    /// <summary>
    /// Display texts of <see cref="RefreshVirtualCompaniesJobCode"/>, one per member (text class; reads the ResourceManager names ObmeDor.DataSource.DynamicsAx.Smart.Models.RefreshVirtualCompaniesJobCodeText).
    /// </summary>
    public class RefreshVirtualCompaniesJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal RefreshVirtualCompaniesJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsAx.Smart.Models.RefreshVirtualCompaniesJobCodeText", typeof(RefreshVirtualCompaniesJobCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string RefreshVirtualCompanies => ResourceManager.GetString("RefreshVirtualCompanies", resourceCulture);

        public static string RefreshTableCollections => ResourceManager.GetString("RefreshTableCollections", resourceCulture);

        public static string ReconfigurePipelines => ResourceManager.GetString("ReconfigurePipelines", resourceCulture);
    }
}
