namespace GarmeFen.Portal.Models
{
    public interface IUpgradeStatusViewModelFactory
    {
        UpgradeViewModel Create(string returnUrl);
        InitialUpgradeProgressViewModel CreateInitialProgress();
    }
}
