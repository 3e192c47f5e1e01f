/*
 * Copies settings from a solution's model resource onto a deployed model.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionModelSettingsCopier
    {
        void CopySettings(ModelResource modelInSolution, ModelResource deployedModel);
    }
}
