/*
 * Builds cache dependencies and their string keys for OLAP cubes and their databases. A cube's
 * dependency joins its own key, its database's key and the shared CacheDependencies.Cube
 * dependency with Or, so the database key is reached through both public dependency methods.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Caching;

namespace GarmeFen.Resources.Olap
{
    public static class CubeCachingDependencies
    {
        /// <summary>
        /// Passing cubeConnectionInfo to DatabaseOnlyDependency relies on ICubeConnectionInfo
        /// converting to IDatabaseConnectionInfo.
        /// </summary>
        public static PelvazoCacheDependency CubeProcessed (ICubeConnectionInfo cubeConnectionInfo) =>
            CubeOnlyDependency(cubeConnectionInfo).Or(
                DatabaseOnlyDependency(cubeConnectionInfo),
                CacheDependencies.Cube);

        private static PelvazoCacheDependency CubeOnlyDependency(ICubeConnectionInfo cubeConnectionInfo) =>
            CacheDependencies.GetCustomDependency(
                CubeProcessedDependencyKey(cubeConnectionInfo));

        /// <summary>
        /// Example: server "srv", database "Sales", cube "Orders" gives CubeKey +
        /// "_CubeProcessedDependency_S:srv;D:Sales;C:Orders"; its distinct infix keeps it apart
        /// from the database key.
        /// </summary>
        public static string CubeProcessedDependencyKey(ICubeConnectionInfo cubeConnectionInfo) =>
            CacheDependencies.CubeKey +
                    "_CubeProcessedDependency_S:" + cubeConnectionInfo.Server +
                                        ";D:" + cubeConnectionInfo.DatabaseName +
                                        ";C:" + cubeConnectionInfo.CubeName;

        public static PelvazoCacheDependency DatabaseSchemaUpdated(IDatabaseConnectionInfo databaseConnectionInfo) =>
            DatabaseOnlyDependency(databaseConnectionInfo).Or(
                CacheDependencies.Cube);

        private static PelvazoCacheDependency DatabaseOnlyDependency(IDatabaseConnectionInfo databaseConnectionInfo) =>
            CacheDependencies.GetCustomDependency(
                DatabaseSchemaUpdatedDependencyKey(databaseConnectionInfo));

        /// <summary>
        /// Example: server "srv", database "Sales" gives CubeKey +
        /// "_DatabaseSchemaUpdatedDependency_S:srv;D:Sales", the same key CubeProcessed uses for
        /// any cube in that database.
        /// </summary>
        public static string DatabaseSchemaUpdatedDependencyKey(IDatabaseConnectionInfo databaseConnectionInfo) =>
            CacheDependencies.CubeKey +
                    "_DatabaseSchemaUpdatedDependency_S:" + databaseConnectionInfo.Server +
                                    ";D:" + databaseConnectionInfo.DatabaseName;
    }
}
