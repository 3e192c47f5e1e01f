/*
 * Ways a SQL Server connection can authenticate: app pool account, SQL login, or impersonation.
 */
namespace GarmeFen.Core.Persistence.Sql.Configuration
{
    public enum ConnectionAuthenticationMethod
    {
        AppPoolServiceAccount,
        SqlUser,
        ImpersonateWindowsUser
    }
}
