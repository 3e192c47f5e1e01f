namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// Texts of the Azure SQL warehouse (text class; reads the ResourceManager names
    /// ObmeDor.Warehouse.AzureSql.AzureSqlWarehouseText, shipped as AzureSqlWarehouseText.resx).
    /// </summary>
    public class AzureSqlWarehouseText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AzureSqlWarehouseText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Warehouse.AzureSql.AzureSqlWarehouseText", typeof(AzureSqlWarehouseText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Message_WarehouseStorageLimitExceededAndCurrentModelProcessPrevented =>
            ResourceManager.GetString("Message_WarehouseStorageLimitExceededAndCurrentModelProcessPrevented", resourceCulture);
    }
}
