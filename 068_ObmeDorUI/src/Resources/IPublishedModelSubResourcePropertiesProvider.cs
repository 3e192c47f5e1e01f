namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// The sub-resource properties of a published model (PublishedModelSubResourcePropertiesProvider).
    /// </summary>
    public interface IPublishedModelSubResourcePropertiesProvider : IModelSubResourcePropertiesProvider
    {
    }
}
