namespace ObmeDor.UI.Client.RoleResource
{
    /// <summary>
    /// The modeller's role warehouse options tooltips, sent to the browser under their script key, read from the embedded RoleWarehouseOptionsTooltips resources (manifest name ObmeDor.UI.Client.RoleResource.RoleWarehouseOptionsTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class RoleWarehouseOptionsTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal RoleWarehouseOptionsTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Client.RoleResource.RoleWarehouseOptionsTooltips", typeof(RoleWarehouseOptionsTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
