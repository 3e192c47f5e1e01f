/*
 * Records cube queries that ran longer than the default query timeout. The feature switch, the
 * cloud setting and the duration check run in that order, and the first one that fails ends the
 * call with nothing logged or stored. A query that passes all three is written to the log with its
 * timeout and resource details, then stored through the long-running query repository.
 */
using System;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Resources;

/// <inheritdoc />
[SingleInstance(As = [typeof(ILongRunningQueryLoggingService)])]
public class LongRunningQueryLoggingService(
  ILongRunningCubeQueryRepository longRunningCubeQueryRepository,
  DefaultQueryTimeoutSeconds defaultQueryTimeout,
  IIsInCloudSetting isInCloudSetting,
  ILogger logger)
  : ILongRunningQueryLoggingService
{
  /// <inheritdoc />
  public void LogIfLongRunning(
    TimeSpan queryDuration,
    int cubeQueryTimeout,
    CubeQueryDetails cubeQueryResourceMetadata)
  {
    if (!CoreSwitch.NotifyLongRunningCubeQueries.Enabled)
      return;

    if (!isInCloudSetting.Value)
      return;

    // The comparison is strict, so with a 30-second default a 30.0s query is skipped and a 30.5s
    // query is recorded.
    if (!IsLongerThanDefaultTimeout(queryDuration))
      return;

    // The per-call timeout goes only into the log context and is not stored in the record.
    logger.ForContext("CubeQueryTimeout", cubeQueryTimeout)
          .ForContext("ResourceType", cubeQueryResourceMetadata.ResourceType)
          .ForContext("ResourceId", cubeQueryResourceMetadata.Id)
          .Information(
            "Long-running cube query: {Resource} took {ElapsedSeconds}s, surpassing the default timeout of {DefaultQueryTimeout}s.",
            cubeQueryResourceMetadata.ResourceName,
            (int) queryDuration.TotalSeconds,
            defaultQueryTimeout);

    // The int cast truncates, so a 45.9s query is logged and stored as 45.
    LogLongRunningQuery(cubeQueryResourceMetadata, (int) queryDuration.TotalSeconds);
  }

  private bool IsLongerThanDefaultTimeout(TimeSpan queryDuration) =>
    queryDuration.TotalSeconds > defaultQueryTimeout.Value;

  /// <summary>
  /// RecordedAtUtc is read when the record is built, after the log entry is written.
  /// </summary>
  private void LogLongRunningQuery(CubeQueryDetails cubeQueryDetails, int elapsedSeconds) =>
    longRunningCubeQueryRepository.SetLongRunningQuery(
      new LongRunningQueryRecord(
        ResourceId: cubeQueryDetails.Id,
        ResourceLastModifiedUtc: cubeQueryDetails.LastModified,
        ResourceName: cubeQueryDetails.ResourceName,
        ResourceType: cubeQueryDetails.ResourceType,
        ElapsedSeconds: elapsedSeconds,
        RecordedAtUtc: DateTime.UtcNow));
}
