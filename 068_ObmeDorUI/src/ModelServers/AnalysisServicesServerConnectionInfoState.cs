/*
 * Starting connection state for an Analysis Services server: an empty server name and empty
 * transient impersonation credentials. The login type is chosen by the cloud setting: transient
 * impersonation in the cloud, current user otherwise.
 */
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using Pelvazo.Security;

namespace ObmeDor.UI.ModelServers;

public class AnalysisServicesServerConnectionInfoState
{
    public string Server { get; set; } = string.Empty;

    public AnalysisServicesServerConnectionInfoState()
    {
        ConnectAsAccount = IsInCloudStaticSetting.Instance.Value ? AnalysisServicesLoginType.TransientImpersonation : AnalysisServicesLoginType.CurrentUser;
        ImpersonationCredentials = new TransientImpersonationCredentials();
    }

    public AnalysisServicesLoginType ConnectAsAccount { get; set; }

    public IImpersonationCredentials ImpersonationCredentials { get; set; }
}
