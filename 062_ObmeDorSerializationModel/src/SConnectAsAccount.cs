/*
 * Five account choices numbered by position, with AppPoolServiceAccount at 0 as the default.
 */
namespace ObmeDor.SerializationModel
{
    public enum SConnectAsAccount
    {
        AppPoolServiceAccount,
        AlternateAccount,
        SqlUser,
        AzurePassword,
        AzureInteractive
    }
}
