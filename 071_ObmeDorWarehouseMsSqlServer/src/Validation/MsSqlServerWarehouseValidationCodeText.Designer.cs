namespace ObmeDor.Warehouse.MsSqlServer.Validation
{
    /// <summary>
    /// Display texts of <see cref="MsSqlServerWarehouseValidationCode"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Warehouse.MsSqlServer.Validation.MsSqlServerWarehouseValidationCodeText).
    /// </summary>
    public class MsSqlServerWarehouseValidationCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal MsSqlServerWarehouseValidationCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Warehouse.MsSqlServer.Validation.MsSqlServerWarehouseValidationCodeText", typeof(MsSqlServerWarehouseValidationCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string ServerIsEmpty => ResourceManager.GetString("ServerIsEmpty", resourceCulture);

        public static string UserNameIsEmpty => ResourceManager.GetString("UserNameIsEmpty", resourceCulture);

        public static string PasswordIsEmpty => ResourceManager.GetString("PasswordIsEmpty", resourceCulture);
    }
}
