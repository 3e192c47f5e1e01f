namespace GarmeFen.Core.Resources
{
    /// <summary>
    ///     Given a {DisconnectedResourceSet}, a {IDisconnectedResourceProvider} should be able to provide children of
    ///     disconnected resources, and relevant credentials.
    /// </summary>
    public interface IDisconnectedResourceProviderFactory
    {
        /// <summary>
        /// The provider is bound to the one set passed in.
        /// </summary>
        IDisconnectedResourceProvider Create(DisconnectedResourceSet resourceSet);
    }
}
