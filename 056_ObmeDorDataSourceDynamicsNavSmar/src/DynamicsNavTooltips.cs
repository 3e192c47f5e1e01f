// The text class of the connector's client tooltips (its .resx ships empty: no tooltip name is read in the tree).
namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    public class DynamicsNavTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DynamicsNavTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsNav.Smart.DynamicsNavTooltips", typeof(DynamicsNavTooltips).Assembly);
    }
}
