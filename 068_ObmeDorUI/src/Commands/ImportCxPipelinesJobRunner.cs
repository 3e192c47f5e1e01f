/*
 * Imports pipelines from a selected cube on an analysis services server as background work, and
 * reports progress. Run looks up the connection info for the chosen server by its Guid and wraps
 * it in a connection provider. It then creates a root import job from the cube name, the chosen
 * tables, the Lcid value and the date-settings flag. A progress task over that job runs while the
 * messenger forwards its changes, and both are awaited before the job is disposed.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.UI.Jobs.CxMigration;
using ObmeDor.UI.Helper;
using ObmeDor.UICore;
using Pelvazo.Threading;
using Pelvazo.Time.Formatting.TimeFormatter;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.Commands;

internal class ImportCxPipelinesJobRunner: IBackgroundAction<ImportCxPipelinesConfig>
{
    private readonly IAllAnalysisServicesConnectionProvider cubeConnectionProvider;
    private readonly IJobStateMessenger jobStateMessenger;
    private readonly ImportCxPipelinesRootJobFactory importCxPipelinesRootJobFactory;

    public ImportCxPipelinesJobRunner(IAllAnalysisServicesConnectionProvider cubeConnectionProvider, IJobStateMessenger jobStateMessenger, ImportCxPipelinesRootJobFactory importCxPipelinesRootJobFactory)
    {
        this.cubeConnectionProvider = cubeConnectionProvider;
        this.jobStateMessenger = jobStateMessenger;
        this.importCxPipelinesRootJobFactory = importCxPipelinesRootJobFactory;
    }

    public async Task Run(ImportCxPipelinesConfig config)
    {
        // This lookup happens before the job exists. If it throws, Run ends before any progress
        // task or messaging starts.
        IServerConnectionInfo connectionInfo = cubeConnectionProvider.GetServerConnectionInfo(config.SelectedCubeServer);

        using IImportCxPipelinesRootJob job = importCxPipelinesRootJobFactory.CreateJob(
            new PelvazoServerConnectionInfoAmoServerConnectionProvider(connectionInfo),
            config.SelectedCube,
            config.SelectedTables,
            config.Lcid,
            config.ImportDateSettings
        );

        ImportCxPipelinesJobProgressTask task = new(
            job,
            new CurrentCultureTimeFormatter(),
            config.ProgressDispatchId
        );
        // Started before task.Run so that it is already observing the task. It is awaited
        // afterwards, so Run ends only once messaging has also finished.
        Task messageTask = jobStateMessenger.MessageChangesUntilFinished(task);
        await task.Run(Log.Logger, CancellationToken.None).ConfigureAwait(false);
        await messageTask.ConfigureAwait(false);
    }
}

/// <summary>
/// Immutable set of import choices passed from the caller to ImportCxPipelinesJobRunner. Lcid and
/// ImportDateSettings go to the job factory unchanged.
/// </summary>
public class ImportCxPipelinesConfig
{
    public ImportCxPipelinesConfig(Guid selectedCubeServer, IReadOnlyList<VirtualTableId> selectedTables, string selectedCube, int lcid, bool importDateSettings, string progressDispatchId)
    {
        SelectedCubeServer = selectedCubeServer;
        SelectedTables = selectedTables;
        SelectedCube = selectedCube;
        Lcid = lcid;
        ImportDateSettings = importDateSettings;
        ProgressDispatchId = progressDispatchId;
    }

    public Guid SelectedCubeServer { get; }

    public IReadOnlyList<VirtualTableId> SelectedTables { get; }

    public string SelectedCube { get; }

    public int Lcid { get; }

    public bool ImportDateSettings { get; }

    public string ProgressDispatchId { get; }
}
