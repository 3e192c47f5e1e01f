namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Display texts of <see cref="DatabaseAuthentication"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Warehouse.MsSqlServer.DatabaseAuthenticationText).
    /// </summary>
    public class DatabaseAuthenticationText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DatabaseAuthenticationText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Warehouse.MsSqlServer.DatabaseAuthenticationText", typeof(DatabaseAuthenticationText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Service => ResourceManager.GetString("Service", resourceCulture);

        public static string Sql => ResourceManager.GetString("Sql", resourceCulture);

        public static string Windows => ResourceManager.GetString("Windows", resourceCulture);
    }
}
