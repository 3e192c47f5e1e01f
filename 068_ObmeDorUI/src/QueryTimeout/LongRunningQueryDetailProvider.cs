using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.QueryTimeout;

/// <summary>
/// The long-running cube queries the portal database recorded (026's <see cref="ILongRunningCubeQueryRepository"/>),
/// one entry per resource: its latest record, whose time is the last detected event. No file held it (the notifier and
/// the notifications provider read it); written from their use.
/// </summary>
[SingleInstance(As = new[] { typeof(ILongRunningQueryDetailProvider) })]
public class LongRunningQueryDetailProvider(ILongRunningCubeQueryRepository repository) : ILongRunningQueryDetailProvider
{
    public IReadOnlyList<ResourceLongRunningQueryDetails> LongRunningQueryDetailsSince(int daysAgo) =>
        repository.LongRunningQueriesSince(daysAgo)
                  .GroupBy(record => record.ResourceId)
                  .Select(records => records.OrderByDescending(record => record.RecordedAtUtc).First())
                  .Select(record => new ResourceLongRunningQueryDetails(record.ResourceName, record.ResourceType, record.ElapsedSeconds,
                                                                         new DateTimeOffset(DateTime.SpecifyKind(record.RecordedAtUtc, DateTimeKind.Utc))))
                  .ToList();
}
