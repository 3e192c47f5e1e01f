/*
 * Keeps one process-wide IAmoServerDataManager for code that does not receive it by injection.
 * Until Override installs a real manager, Instance lazily yields a null object whose methods all
 * throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    /// <summary>
    /// Provides a static, overridable <see cref="IAmoServerDataManager" /> instance.
    /// </summary>
    public static class StaticAmoServerDataManager
    {
        private static IAmoServerDataManager? _instance;

        /// <summary>
        /// A read after Reset creates a fresh null object, so Instance never returns null.
        /// </summary>
        public static IAmoServerDataManager Instance => _instance ??= new NullAmoServerDataManager();

        /// <summary>
        /// Replaces whatever instance was held, whether a real manager or the null object.
        /// </summary>
        public static void Override(IAmoServerDataManager instance) => _instance = instance;

        public static void Reset() => _instance = null;

        private class NullAmoServerDataManager : IAmoServerDataManager
        {
            public IEnumerable<IPelvazoCatalog> GetCatalogs(IServerConnectionInfo serverConnectionInfo) => throw new InvalidOperationException();

            public StorageEngine GetStorageEngine(ISimpleServerConnectionInfo serverConnectionInfo) => throw new InvalidOperationException();

            public ServerEdition GetServerEdition(ISimpleServerConnectionInfo serverConnectionInfo) => throw new InvalidOperationException();

            public Version GetServerVersion(ISimpleServerConnectionInfo serverConnectionInfo) => throw new InvalidOperationException();
        }
    }
}
