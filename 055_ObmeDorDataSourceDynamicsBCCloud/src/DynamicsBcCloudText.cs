// The text class of the connector's client texts (its .resx holds the one name read: FinancialDimensions_Description).
namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    public class DynamicsBcCloudText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DynamicsBcCloudText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsBcCloud.Smart.DynamicsBcCloudText", typeof(DynamicsBcCloudText).Assembly);

        internal static string FinancialDimensions_Description => ResourceManager.GetString("FinancialDimensions_Description");
    }
}
