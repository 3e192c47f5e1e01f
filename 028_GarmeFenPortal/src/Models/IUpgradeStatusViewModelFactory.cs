/*
 * Creates upgrade view models, with returnUrl defaulting to null, and the initial progress model.
 */
namespace GarmeFen.Portal.Models
{
    public interface IUpgradeStatusViewModelFactory
    {
        UpgradeViewModel Create(string returnUrl = null);
        InitialUpgradeProgressViewModel CreateInitialProgress();
    }
}
