/*
 * Account choices for connecting to a data server, marked for TypeScript under Pelvazo.DataSources
 * and localized through ConnectAsAccountText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core.Models
{
    [TypeScriptEnum(Namespace = "Pelvazo.DataSources")]
    [LocalizableEnum(typeof(ConnectAsAccountText))]
    public enum ConnectAsAccount
    {
        AppPoolServiceAccount,
        AlternateAccount,
        SqlUser,
        AzureUserPassword,
        AzureUserInteractive,
    }
}
