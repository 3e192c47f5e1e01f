/*
 * A factory that builds a module updater for one model, using a tags provider for that same model.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IModelModulesUpdaterFactory
{
    IModelModulesUpdater Create(IModelResource modelResource);
}

public class ModelModulesUpdaterFactory : IModelModulesUpdaterFactory
{
    public IModelModulesUpdater Create(IModelResource modelResource)
    {
        return new ModelModulesUpdater(modelResource, new ModelTagsProvider(modelResource));
    }
}
