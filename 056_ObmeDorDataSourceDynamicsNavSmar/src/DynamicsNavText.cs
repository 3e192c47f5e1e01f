// The connector's text class (its .resx holds the names read in the tree; the client text provider hands all of them on).
namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    public class DynamicsNavText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DynamicsNavText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsNav.Smart.DynamicsNavText", typeof(DynamicsNavText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string CompanySelection_Heading => ResourceManager.GetString("CompanySelection_Heading", Culture);

        public static string FinancialDimensions_Heading => ResourceManager.GetString("FinancialDimensions_Heading", Culture);

        public static string SelectedFinancialDimensions => ResourceManager.GetString("SelectedFinancialDimensions", Culture);

        public static string FinancialDimensions_Description => ResourceManager.GetString("FinancialDimensions_Description", Culture);
    }
}
