namespace ObmeDor.DataSource.DynamicsAx.Smart
{
    /// <summary>
    /// Texts of the Dynamics AX connectors: summary headings, connection errors, the virtual company column name format (text class; reads the ResourceManager names ObmeDor.DataSource.DynamicsAx.Smart.DynamicsAxSmartText).
    /// </summary>
    public class DynamicsAxSmartText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DynamicsAxSmartText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsAx.Smart.DynamicsAxSmartText", typeof(DynamicsAxSmartText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string AosConnection_Heading => ResourceManager.GetString("AosConnection_Heading", resourceCulture);

        public static string BusinessConnectorConnectionFailed => ResourceManager.GetString("BusinessConnectorConnectionFailed", resourceCulture);

        public static string CompanySelection_Heading => ResourceManager.GetString("CompanySelection_Heading", resourceCulture);

        public static string FinancialDimensions_Description => ResourceManager.GetString("FinancialDimensions_Description", resourceCulture);

        public static string FinancialDimensions_Heading => ResourceManager.GetString("FinancialDimensions_Heading", resourceCulture);

        public static string SelectedFinancialDimensions => ResourceManager.GetString("SelectedFinancialDimensions", resourceCulture);

        public static string SourceConnection_Heading => ResourceManager.GetString("SourceConnection_Heading", resourceCulture);

        public static string VirtualCompanyColumnNameFormat => ResourceManager.GetString("VirtualCompanyColumnNameFormat", resourceCulture);
    }
}
