// The text class of the connector's client tooltips (its .resx ships empty: no tooltip name is read in the tree).
namespace ObmeDor.DataSource.SageX3.Smart
{
    public class SageX3SmartTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal SageX3SmartTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.SageX3.Smart.SageX3SmartTooltips", typeof(SageX3SmartTooltips).Assembly);
    }
}
