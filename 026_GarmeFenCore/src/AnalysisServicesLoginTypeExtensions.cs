/*
 * Maps an Analysis Services login type to the account to connect as: AlternateAccount gives
 * Alternate, and every other value gives Standard.
 */
using Pelvazo.Security;

namespace GarmeFen.Core
{
    public static class AnalysisServicesLoginTypeExtensions
    {
        public static ConnectAsAccount ToImpersonationType(this AnalysisServicesLoginType loginType)
        {
            return loginType == AnalysisServicesLoginType.AlternateAccount
                            ? ConnectAsAccount.Alternate
                            : ConnectAsAccount.Standard;
        }
    }
}
