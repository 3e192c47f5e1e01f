using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelUpdate
{
    /// <summary>
    /// Notifies the owners of the model (e.g., the provider of the model)
    /// when a model it owns has been updated.
    /// </summary>
    public interface IModelUpdateNotifier
    {
        /// <summary>
        /// Tells the owners of the model that it has been updated.
        /// </summary>
        void NotifyOwners(ModelResource model);
    }
}
