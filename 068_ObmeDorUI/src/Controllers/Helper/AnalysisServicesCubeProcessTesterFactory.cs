/*
 * Builds Analysis Services cube process testers for a storage engine. Each tester wraps the tester
 * made by the injected CubeProcessTesterFactory, together with the database reference that tester
 * was built from.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Core.DomainModel;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Controllers.Helper;

internal class AnalysisServicesCubeProcessTesterFactory : IAnalysisServicesCubeProcessTesterFactory
{
    private readonly CubeProcessTesterFactory cubeProcessTesterFactory;

    public AnalysisServicesCubeProcessTesterFactory(
        CubeProcessTesterFactory cubeProcessTesterFactory
    )
    {
        this.cubeProcessTesterFactory = cubeProcessTesterFactory;
    }

    public IAnalysisServicesCubeProcessTester Create(StorageEngine storageEngine)
    {
        // The inner tester and the wrapper share one database reference instance, so both see the
        // same id and name.
        var databaseRef = new DummyDatabaseInfo();
        return new AnalysisServicesCubeProcessTester(
            cubeProcessTesterFactory.Create(databaseRef, storageEngine),
            databaseRef
        );
    }

    private sealed class DummyDatabaseInfo : IReadOnlyDatabaseOwner
    {
        public DomainObjectId Id { get; } = DomainObjectId.New();

        public Collation LastKnownCollation => Collation.DictionarySort();

        /// <summary>
        /// Each instance gets a new GUID suffix, so every Create call produces a different database
        /// name.
        /// </summary>
        public string DatabaseName { get; } = $"PELVAZO_CubeProcessTest_{Guid.NewGuid()}";
    }
}
