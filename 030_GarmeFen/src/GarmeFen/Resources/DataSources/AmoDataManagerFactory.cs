/*
 * Extension method that builds an AMO data manager for a database connection by handing it to the
 * factory held on a static state stack that callers can override.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Patterns;
using Pelvazo.Olap.Amo;

namespace GarmeFen.Resources.DataSources;

public static class AmoDataManagerFactory
{
    /// <summary>
    /// Seeded with null; creation always goes through the stack's Current value.
    /// </summary>
    private static readonly StateStack<IAmoDataManagerFactory> Factory =
        new StateStack<IAmoDataManagerFactory>(null!);

    public static IDisposable Override(IAmoDataManagerFactory factory)
    {
        return Factory.Override(factory);
    }

    public static IAmoDataManager CreateAmoDataManager(this IDatabaseConnectionInfo connection)
    {
        return Factory.Current.Create(connection);
    }
}
