namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Gives access to the data warehouse server configured for the model.
    /// </summary>
    public interface IWarehouseServerProvider
    {
        /// <summary>
        /// The configured data warehouse server for the model. If there is not yet a configured
        /// data warehouse then this will be null.
        /// </summary>
        IConfiguredWarehouseServer Warehouse { get; }
    }
}
