using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Loader;
using ObmeDor.Core.Jobs;
using Serilog;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

/// <summary>
/// The cube part of a model process (written from ProcessJobFactory, IProcessCubeJob and the cube
/// processors): a processor for the selected pipelines publishes and/or processes the cube database
/// as the options ask, then backs it up when asked. A failure is kept in Exception (shown by the job
/// view) and fails the job, which stops the jobs after it.
/// </summary>
public class ProcessCubeJob : AsyncJob, IProcessCubeJob
{
    private readonly CubeProcessOptions _options;
    private readonly ICubeProcessorFactory _cubeProcessorFactory;
    private readonly IReadOnlyList<IPipeline> _pipelines;
    private readonly IIsInCloudSetting _isInCloud;
    private readonly CubeMessageLogger _cubeMessages = new();

    public ProcessCubeJob(CubeProcessOptions options, ICubeProcessorFactory cubeProcessorFactory,
        IReadOnlyList<IPipeline> pipelines, IIsInCloudSetting isInCloud)
    {
        _options = options;
        _cubeProcessorFactory = cubeProcessorFactory;
        _pipelines = pipelines;
        _isInCloud = isInCloud;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>True when the cube's data is processed, not only its structure published.</summary>
    public bool IsProcessingCube() => _options.ProcessCube;

    public ICubeMessageProvider CubeMessageProvider => _cubeMessages;

    public Exception Exception { get; private set; }

    public StorageEngine StorageEngine => _cubeProcessorFactory.StorageEngine;

    protected override bool IsInError => Exception != null;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            var processor = await _cubeProcessorFactory.CreateProcessor(_pipelines, cancellationToken).ConfigureAwait(false);

            if (_options.PublishCube && _options.ProcessCube)
                processor.PublishAndProcessDatabase(_options, logger, _cubeMessages, cancellationToken);
            else if (_options.PublishCube)
                processor.PublishDatabase(logger, _cubeMessages, cancellationToken);
            else if (_options.ProcessCube)
                processor.ProcessDatabase(_options, logger, _cubeMessages, cancellationToken);

            // **Guess**: a cloud cube server has no local folder to write a backup file to.
            if (_options.BackupCube && !_isInCloud.Value)
                processor.BackupDatabase(logger, _cubeMessages, cancellationToken);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.Error(ex, "Processing the cube failed");
            Exception = ex;
        }
    }
}
