namespace ObmeDor.UI.Client.DataGatewayManagement
{
    /// <summary>
    /// The modeller's data gateway management tooltips, sent to the browser under their script key, read from the embedded DataGatewayManagementTooltips resources (manifest name ObmeDor.UI.Client.DataGatewayManagement.DataGatewayManagementTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class DataGatewayManagementTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataGatewayManagementTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Client.DataGatewayManagement.DataGatewayManagementTooltips", typeof(DataGatewayManagementTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
