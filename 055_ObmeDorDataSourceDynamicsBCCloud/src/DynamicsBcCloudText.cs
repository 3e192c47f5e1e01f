// The text class of the connector's client texts (its .resx ships empty: no text name is read in the tree).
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
    }
}
