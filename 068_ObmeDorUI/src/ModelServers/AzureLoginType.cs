/*
 * Chooses between password and interactive sign-in for Azure.
 */
namespace ObmeDor.UI.ModelServers
{
    public enum AzureLoginType
    {
        Password,
        Interactive
    }
}
