namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// Display texts of <see cref="AzureSqlAuthentication"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Warehouse.AzureSql.AzureSqlAuthenticationText), as 071's DatabaseAuthenticationText.
    /// </summary>
    public class AzureSqlAuthenticationText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal AzureSqlAuthenticationText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Warehouse.AzureSql.AzureSqlAuthenticationText", typeof(AzureSqlAuthenticationText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
