// The text class of the connector's client tooltips (its .resx ships empty: no tooltip name is read in the tree).
namespace ObmeDor.DataSource.DynamicsAx.Smart
{
    public class DynamicsAxSmartTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DynamicsAxSmartTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsAx.Smart.DynamicsAxSmartTooltips", typeof(DynamicsAxSmartTooltips).Assembly);
    }
}
