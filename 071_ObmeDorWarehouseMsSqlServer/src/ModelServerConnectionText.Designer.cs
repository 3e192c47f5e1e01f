namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Texts of the SQL Server warehouse server's connection checks (text class; reads the ResourceManager names
    /// ObmeDor.Warehouse.MsSqlServer.ModelServerConnectionText, shipped as ModelServerConnectionText.resx).
    /// </summary>
    public class ModelServerConnectionText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ModelServerConnectionText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Warehouse.MsSqlServer.ModelServerConnectionText", typeof(ModelServerConnectionText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Message_UnsupportedSqlServerVersionForModelCreation => ResourceManager.GetString("Message_UnsupportedSqlServerVersionForModelCreation", resourceCulture);

        public static string Message_UnsupportedSqlServerEditionForModelCreation => ResourceManager.GetString("Message_UnsupportedSqlServerEditionForModelCreation", resourceCulture);

        public static string Message_WarehouseConnectionSuccessful => ResourceManager.GetString("Message_WarehouseConnectionSuccessful", resourceCulture);

        public static string Message_WarehouseCreationSuccessful => ResourceManager.GetString("Message_WarehouseCreationSuccessful", resourceCulture);
    }
}
