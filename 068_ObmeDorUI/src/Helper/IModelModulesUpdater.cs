/*
 * Declares a parameterless module update. IModelModulesUpdaterFactory binds each updater to one
 * model resource.
 */
namespace ObmeDor.UI.Helper;

public interface IModelModulesUpdater {
    void UpdateModules();
}
