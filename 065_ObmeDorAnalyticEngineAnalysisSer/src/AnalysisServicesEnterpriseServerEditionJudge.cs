/*
 * Decides whether a server edition counts as enterprise by matching it against a fixed list of
 * nine editions. It is registered as a single shared instance.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = [typeof(IAnalysisServicesEnterpriseServerEditionJudge)])]
    public class AnalysisServicesEnterpriseServerEditionJudge : IAnalysisServicesEnterpriseServerEditionJudge
    {
        public bool IsEnterpriseEdition(ServerEdition serverEdition)
        {
            // Any edition missing from this pattern returns false, including enum members added
            // later. A new enterprise-class edition has to be listed here to be recognised.
            if (
                serverEdition is ServerEdition.PowerBiPremium
                    or ServerEdition.AnalysisServicesEnterprise
                    or ServerEdition.AzureAnalysisServicesEnterprise
                    or ServerEdition.AzureAnalysisServicesBackup
                    or ServerEdition.AzureAnalysisServicesBackupV2
                    or ServerEdition.Fabric
                    or ServerEdition.SqlServer2022Enterprise
                    or ServerEdition.PowerBiPremiumPerUser
                    or ServerEdition.SqlServer2025Enterprise
            )
            {
                return true;
            }

            return false;
        }
    }
}
