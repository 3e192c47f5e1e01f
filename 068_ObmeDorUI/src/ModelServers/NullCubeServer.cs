/*
 * Stands in for a cube server when a model has none, so cube-related code can run without special
 * cases. The connection test and last known status report success, refreshing does nothing, and
 * the status always counts as fresh. Nested private classes supply a command executor, a version
 * provider and capabilities. The executor reports the cube as created, processed and deployed,
 * while its create, rename, drop and ownership calls do nothing.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.CubeClient;

namespace ObmeDor.UI.ModelServers
{
    public class NullCubeServer : IConfiguredCubeServer
    {
        /// <summary>
        /// A new successful result is created on every read.
        /// </summary>
        public ActionResult LastKnownConnectionStatus => new SuccessfulActionResult("Good");
        public IModelNameCheckerFactory NameCheckerFactory => new EmptyNameCheckerFactory();
        public ICubeIdentifiersGenerator CubeIdentifiersSanitizer => new CubeIdentifiersGenerator(new EmptyNameChecker());
        public StorageEngine StorageEngine => StorageEngine.Tabular;
        public int MaxParallel => 0;

        public ICubeCommandExecutor CreateCubeCommandExecutor(IReadOnlyDatabaseOwner databaseOwner)
        {
            return new NullCubeCommandExecutor();
        }

        public ICubeVersionProvider CreateCubeVersionProvider(IReadOnlyDatabaseOwner databaseOwner)
        {
            return new NullCubeVersionProvider();
        }

        public IPluginRuleSet RuleSet => new EmptyPluginRuleSet();

        public ICubeCapabilities Capabilities => new NullCubeCapabilities();

        public ActionResult TestCubeConnection()
        {
            return new SuccessfulActionResult("Good");
        }

        /// <summary>
        /// There is nothing to refresh, and IsConnectionStatusFresh stays true.
        /// </summary>
        public void RefreshConnectionStatus()
        {
        }

        public bool IsPowerBIServer => false;
        public bool IsConnectionStatusFresh => true;

        private class NullCubeVersionProvider : ICubeVersionProvider
        {
            public CubeVersion LoadCubeVersion() => new CubeVersion(new System.Version(0, 0, 0, 0));

            public CubeVersion LatestCubeVersion() => new CubeVersion(new System.Version(0, 0, 0, 0));
        }

        /// <summary>
        /// Reports composite keys as supported, but multiple distinct-count measures, offline
        /// processing and cube backup as unsupported. The list of unsupported aggregation types is
        /// empty.
        /// </summary>
        private class NullCubeCapabilities : ICubeCapabilities, ICubeCompositeKeyCapabilities
        {
            public bool SupportsCompositeKeys => true;
            public bool SupportsMultipleDistinctCountMeasures => false;
            public bool SupportsOfflineProcess => false;
            public bool SupportsCubeBackup => false;
            public IEnumerable<MeasureAggregationType> UnsupportedMeasureAggregationTypes => new List<MeasureAggregationType>();
        }

        private class NullCubeCommandExecutor : ICubeCommandExecutor
        {
            /// <summary>
            /// Holds no resources, so disposing does nothing.
            /// </summary>
            public void Dispose() { }

            public string RetrieveDiagnosticInformation()
            {
                return "No cube";
            }

            public CubeStatus CheckCubeStatus()
            {
                // Counts as this model's own cube, as the tabular executor reports a missing one, so
                // the status agrees with IsCreated and IsProcessed.
                return CubeStatus.DeployedByPelvazo;
            }

            /// <summary>
            /// Ownership and database commands do nothing because there is no database to act on.
            /// </summary>
            public void TakeOwnershipOfCube() { }

            public void CreateDatabase() { }

            public void RenameDatabase(string newName) { }

            public void DropDatabase() { }

            /// <summary>
            /// Both checks answer true, which matches the deployed status from CheckCubeStatus.
            /// </summary>
            public bool IsCreated() { return true; }

            public bool IsProcessed() { return true; }
        }
    }
}
