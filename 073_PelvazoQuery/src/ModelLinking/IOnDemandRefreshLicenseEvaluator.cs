using Pelvazo.Attributes;

namespace Pelvazo.Query.ModelLinking
{
    /// <summary>
    /// Exposed to script under the Pelvazo.Query.ModelLinking name, so changing names or values
    /// also changes the script side.
    /// </summary>
    [JavaScriptEnum("Pelvazo.Query.ModelLinking")]
    public enum OnDemandRefreshLicenseStatus
    {
        /// <summary>
        /// 0, so an unset value reads as unlicensed.
        /// </summary>
        Unlicensed = 0,
        DesignersOnly = 1,
        AllUsers = 2,
    }

    public interface IOnDemandRefreshLicenseEvaluator
    {
        OnDemandRefreshLicenseStatus GetOnDemandRefreshLicenseStatus();
    }
}
