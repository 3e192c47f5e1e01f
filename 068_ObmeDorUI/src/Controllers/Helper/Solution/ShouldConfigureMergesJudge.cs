/*
 * Decides whether merges get configured. The answer is true only when the Merge core switch is
 * enabled and the model wizard has a solution folder id, and it is read again on each access.
 */
using ObmeDor.Core;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ShouldConfigureMergesJudge : IShouldConfigureMergesJudge {
        private readonly ModelWizardResource _modelWizard;

        public ShouldConfigureMergesJudge(ModelWizardResource modelWizard) {
            _modelWizard = modelWizard;
        }

        public bool ShouldConfigureMerges => ModellerCoreSwitch.Merge.Enabled && _modelWizard.SolutionFolderId.HasValue;
    }
}
