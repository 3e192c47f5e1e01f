/*
 * Supplies the pieces that open and act on a server through AMO. AmoServerConnectionProvider
 * passes its single connection info to both the connection factory and the impersonator, so the
 * connection and the impersonation context use the same settings.
 * AnalysisServicesCubeConnectionProvider builds a command executor for each database owner from
 * that provider.
 */
using ObmeDor.CubeClient;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

using System;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

internal class AmoServerConnectionProvider : IAmoServerConnectionProvider
{
    private IAnalysisServicesServerConnectionInfo _connectionInfo;
    private IAmoServerConnectionFactory _connectionFactory;
    private IAmoServerImpersonator _impersonator;

    public AmoServerConnectionProvider(IAnalysisServicesServerConnectionInfo connectionInfo, IAmoServerConnectionFactory connectionFactory, IAmoServerImpersonator impersonator)
    {
        _connectionInfo = connectionInfo;
        _connectionFactory = connectionFactory;
        _impersonator = impersonator;
    }

    public Microsoft.AnalysisServices.Server CreateAmoServerConnection()
    {
        return _connectionFactory.Create(_connectionInfo);
    }

    public IDisposable CreateImpersonationContext()
    {
        return _impersonator.Impersonate(_connectionInfo);
    }
}

/// <summary>
/// Registered with Autofac as one shared instance under IAnalysisServicesCubeBackupWorker.
/// </summary>
[Autofac.AttributeExtensions.SingleInstance(As = new[] {typeof(IAnalysisServicesCubeBackupWorker)})]
internal class AnalysisServicesCubeBackupWorker : IAnalysisServicesCubeBackupWorker
{
    public void BackupDatabase(Microsoft.AnalysisServices.Database database, string backupFile)
    {
        database.Backup(backupFile);
    }
}

internal class AnalysisServicesCubeConnectionProvider
{
    private IAmoServerConnectionProvider _connectionProvider;

    public AnalysisServicesCubeConnectionProvider(IAmoServerConnectionProvider connectionProvider)
    {
        _connectionProvider = connectionProvider;
    }

    public ICubeCommandExecutor CreateCommandExecutor(IReadOnlyDatabaseOwner databaseOwner)
    {
        // A new annotator is created for each executor, and that same instance is handed to both
        // the database creator and the executor.
        var databaseAnnotator = new DatabaseAnnotator();
        return new CubeCommandExecutor(
            _connectionProvider,
            databaseOwner,
            new CubeDatabaseCreator(databaseAnnotator),
            databaseAnnotator);
    }

    public StorageEngine StorageEngine => StorageEngine.Ssas;
}
