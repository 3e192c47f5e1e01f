namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Texts of the SQL Server warehouse (text class; reads the ResourceManager names
    /// ObmeDor.Warehouse.MsSqlServer.MsSqlServerWarehouseText, shipped as MsSqlServerWarehouseText.resx).
    /// </summary>
    public class MsSqlServerWarehouseText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal MsSqlServerWarehouseText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Warehouse.MsSqlServer.MsSqlServerWarehouseText", typeof(MsSqlServerWarehouseText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string ClrAssemblyLoadPermissionError => ResourceManager.GetString("ClrAssemblyLoadPermissionError", resourceCulture);

        public static string CouldNotProduceQueryPlan => ResourceManager.GetString("CouldNotProduceQueryPlan", resourceCulture);

        public static string InvalidPrimaryKeyDataType => ResourceManager.GetString("InvalidPrimaryKeyDataType", resourceCulture);

        public static string NoCreateDatabasePermission => ResourceManager.GetString("NoCreateDatabasePermission", resourceCulture);

        public static string QueryIdentifiersLimitExceededException => ResourceManager.GetString("QueryIdentifiersLimitExceededException", resourceCulture);
    }
}
