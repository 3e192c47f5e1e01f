using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Model role resource persist handler.
    /// This handler assures that any data of the underlying model role has been written to the resource properties of the resource.
    /// The resource properties contain special UI data, e.g. resource ids of the referenced UI named sets, data sources etc. The model
    /// role state contains only domain id's of the referenced objects, so we have to patch the id's in the resource properties on each
    /// resource save.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourcePersistHandler<ModelRoleResource>) })]
    public class ModelRoleResourcePersistHandler : IResourcePersistHandler<ModelRoleResource>
    {
        /// <inheritdoc />
        public void HandlePersist(ModelRoleResource resource)
        {
            // Run on every save, since the role state holds only domain ids and the UI resource
            // ids in the properties would otherwise go stale.
            ResourcePropertiesHelper.OfTypeOrDefault<ModelRoleResourceProperties>(resource.Properties.ExtendedProperties).UpdateFromData(resource.Data);
        }
    }
}
