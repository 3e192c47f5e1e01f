/*
 * Data for the upgrade page and its initial progress: percent complete, message, a ready flag and
 * a failure flag.
 */
using GarmeFen.Portal.Models.Admin;

namespace GarmeFen.Portal.Models;

public class UpgradeViewModel
{
    public string? ReturnUrl;
    public string? AllCssHash;

    public string? ClientObjectsScriptsHash { get; set; }
    public InitialUpgradeProgressViewModel? InitialProgress;
    public AdminHeaderModel? HeaderModel;
}

public class InitialUpgradeProgressViewModel
{
    public int PercentComplete;
    public string? Message;
    public bool IsApplicationReady;
    public bool HasFailed;
}
