/*
 * Reports when a cube or database was last updated. It fetches the time from the server through an
 * uncached AMO data manager and keeps each answer in a decaying cache for the configured check
 * interval, read as minutes. Cache keys are built from the server, database and cube names behind
 * the cube cache key prefix. StaticThrottledCubeUpdateTimes exposes an overridable ambient
 * instance whose default throws until an override is pushed.
 */
using System;
using Autofac.AttributeExtensions;
using NodaTime;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.DataSources;
using Pelvazo.Caching;
using Pelvazo.Olap.Amo;
using Pelvazo.Patterns;
using Pelvazo.Text;

namespace GarmeFen.Resources.Olap
{
    [SingleInstance(As = new[] { typeof(IThrottledCubeUpdateTimes) })]
    public class ThrottledCubeUpdateTimes : IThrottledCubeUpdateTimes
    {
        private readonly IUncachedAmoDataManagerFactory _amoDataManagerFactory;
        private readonly IDecayingCache _decayingCache;
        private readonly CubeUpdateCheckInterval _cubeUpdateCheckInterval;

        public ThrottledCubeUpdateTimes(
            IUncachedAmoDataManagerFactory amoDataManagerFactory, IDecayingCache decayingCache, CubeUpdateCheckInterval cubeUpdateCheckInterval)
        {
            _amoDataManagerFactory = amoDataManagerFactory;
            _decayingCache = decayingCache;
            _cubeUpdateCheckInterval = cubeUpdateCheckInterval;
        }

        public DateTime CubeUpdatedTime(ICubeConnectionInfo connection)
        {
            // A connection with no cube name reports DateTime.MinValue and never contacts the
            // server.
            if (string.IsNullOrEmpty(connection.CubeName)) return DateTime.MinValue;

            // Besides the cube dependency, the cube entry is tied to a custom dependency named by
            // the same string that DatabaseUpdatedTime uses as its cache key.
            var dependency = CacheDependencies.Cube.Or(ThrottleDependency(connection));

            return UpdateCache(() => _amoDataManagerFactory.Create(connection).FetchCubeLastUpdated(),
                ThrottleCubeKey(connection), dependency);
        }

        public DateTime DatabaseUpdatedTime(IDatabaseConnectionInfo connection)
        {
            var dependency = CacheDependencies.Cube;

            return UpdateCache(() => _amoDataManagerFactory.Create(connection).FetchLastDatabaseUpdate(),
                ThrottleDatabaseKey(connection.Server, connection.DatabaseName), dependency);
        }

        private DateTime UpdateCache(Func<DateTime> fetchTime, string cacheKey, PelvazoCacheDependency cacheDependency)
        {
            // The interval enum is cast to int and used as minutes; a member with value 15 keeps a
            // fetched time for fifteen minutes.
            return _decayingCache.GetOrAdd(cacheKey, cacheDependency, fetchTime,
                Duration.FromMinutes((int) _cubeUpdateCheckInterval));
        }

        public static string ThrottleDatabaseKey(string server, string database) =>
            CacheDependencies.CubeKey +
            $"_ThrottledCubeUpdateTimes_S:{server};D:{database}";

        // Server "srv", database "db" and cube "c" give the cube key prefix followed by
        // "_ThrottledCubeUpdateTimes_S:srv;D:db;C:c".
        public static string ThrottleCubeKey(ICubeConnectionInfo connection) =>
            CacheDependencies.CubeKey +
            $"_ThrottledCubeUpdateTimes_S:{connection.Server};D:{connection.DatabaseName};C:{connection.CubeName}";

        public static PelvazoCacheDependency ThrottleDependency(ICubeConnectionInfo connection) =>
            CacheDependencies.GetCustomDependency(ThrottleDatabaseKey(connection.Server, connection.DatabaseName));
    }

    public static class StaticThrottledCubeUpdateTimes
    {
        /// <summary>
        /// The bottom of the stack is a null object that throws, so Instance works only while an
        /// Override is active.
        /// </summary>
        private static readonly StateStack<IThrottledCubeUpdateTimes> Instances =
            new StateStack<IThrottledCubeUpdateTimes>(new NullThrottledCubeUpdateTimes());

        public static IDisposable Override(IThrottledCubeUpdateTimes factory) => Instances.Override(factory);

        public static IThrottledCubeUpdateTimes Instance => Instances.Current;

        private class NullThrottledCubeUpdateTimes : IThrottledCubeUpdateTimes
        {
            public DateTime CubeUpdatedTime(ICubeConnectionInfo connection)
            {
                throw new InvalidOperationException();
            }

            public DateTime DatabaseUpdatedTime(IDatabaseConnectionInfo connection)
            {
                throw new InvalidOperationException();
            }
        }
    }
}
