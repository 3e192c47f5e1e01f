/*
 * Declares creating a modules updater bound to one model resource.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IModelModulesUpdaterFactory {
    IModelModulesUpdater Create(IModelResource modelResource);
}
