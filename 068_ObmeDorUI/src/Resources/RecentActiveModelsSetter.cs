/*
 * Fills the recent active models part of the machine information, but only when a database
 * configuration is present; otherwise the field is left as it was.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Licensing;
using GalveDor.Core.Licensing;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IMachineInformationPartSetter) })]
    public class RecentActiveModelsSetter : IMachineInformationPartSetter
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly IActiveModelsProvider _activeModelsProvider;

        public RecentActiveModelsSetter(IDatabaseConfigurationStore databaseConfigurationStore, IActiveModelsProvider activeModelsProvider)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _activeModelsProvider = activeModelsProvider;
        }

        public void Set(MachineInformation machineInformation)
        {
            // Checked first so the models provider is never asked for anything while no database
            // configuration is set.
            if (_databaseConfigurationStore.DatabaseConfiguration != null)
            {
                machineInformation.RecentActiveModels = _activeModelsProvider.SafeFetchActiveModels(true);
            }
        }
    }
}
