using Autofac.AttributeExtensions;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Copies the model settings a solution carries onto the model deployed from it (SolutionImport on an
    /// import or upgrade, ModelImporter on a deployment). The name, time zone and model server are the import
    /// configurator's; on an upgrade SolutionUpgrade.CopyModelState then puts the existing model's values back.
    /// </summary>
    [InstancePerDependency]
    public class SolutionUpgradeModelSettingsCopier : ISolutionModelSettingsCopier
    {
        public void CopySettings(ModelResource modelInSolution, ModelResource deployedModel)
        {
            deployedModel.Data.DefaultCultureName = modelInSolution.Data.DefaultCultureName;
            deployedModel.Data.EnableOData = modelInSolution.Data.EnableOData;
            // The configurations keep their ids, by which an upgrade matches them with the existing model's.
            deployedModel.Data.ProcessConfigurations = modelInSolution.Data.ProcessConfigurations;
        }
    }
}
