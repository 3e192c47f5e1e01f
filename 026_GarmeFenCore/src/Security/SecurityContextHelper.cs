/*
 * Keeps an offline-user flag and a query user override in AsyncLocal storage, so each value
 * follows the current async flow and its child tasks; when unset they read false and null.
 */
using System.Threading;

namespace GarmeFen.Core.Security;

public static class SecurityContextHelper
{
    public static bool GenerateForOfflineUser
    {
        get => AsyncLocalGenerateForOfflineUser.Value;
        set => AsyncLocalGenerateForOfflineUser.Value = value;
    }

    public static User RunQueryAsUserOverride
    {
        get => AsyncLocalRunQueryAsUserOverride.Value;
        set => AsyncLocalRunQueryAsUserOverride.Value = value;
    }
    
    private static readonly AsyncLocal<bool> AsyncLocalGenerateForOfflineUser = new();
    private static readonly AsyncLocal<User> AsyncLocalRunQueryAsUserOverride = new();
}
