/*
 * Hands the update of the model's modules to the injected updater, with no validation run around
 * it; the change cannot be undone, since Revert throws NotSupportedException.
 */
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class ModelUpdateModulesCommand : ICommand
    {
        private IModelModulesUpdater _modelModulesUpdater;

        public ModelUpdateModulesCommand(IModelModulesUpdater modelModulesUpdater)
        {
            _modelModulesUpdater = modelModulesUpdater;
        }

        public void Execute()
        {
            _modelModulesUpdater.UpdateModules();
        }

        public void Revert()
        {
            throw new System.NotSupportedException();
        }
    }
}
