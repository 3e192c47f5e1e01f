namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// The sub-resource properties of the model being designed (ModelSubResourcePropertiesProvider),
    /// as opposed to the published model's (IPublishedModelSubResourcePropertiesProvider).
    /// </summary>
    public interface IDesignModelSubResourcePropertiesProvider : IModelSubResourcePropertiesProvider
    {
    }
}
