namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// The message of a warehouse query cancelled by the warehouse operation context (QueryCancellationContextManager) (text class; reads the ResourceManager names ObmeDor.Core.Warehouse.WarehouseCancellationContextText, shipped as WarehouseCancellationContextText.resx). Written from its callers.
    /// </summary>
    public class WarehouseCancellationContextText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal WarehouseCancellationContextText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Warehouse.WarehouseCancellationContextText", typeof(WarehouseCancellationContextText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Cancelled => ResourceManager.GetString("Cancelled", Culture);
    }
}
