using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.QueryTimeout
{
    /// <summary>
    /// The resources whose cube queries ran long in the last days, one entry per resource from the recorded long
    /// queries: its longest query and when a long query was last recorded, under the name and type it had then.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILongRunningQueryDetailProvider) })]
    public class LongRunningQueryDetailProvider(ILongRunningCubeQueryRepository repository) : ILongRunningQueryDetailProvider
    {
        public IReadOnlyList<ResourceLongRunningQueryDetails> LongRunningQueryDetailsSince(int daysAgo) =>
            repository.LongRunningQueriesSince(daysAgo)
                      .GroupBy(record => record.ResourceId)
                      .Select(records =>
                      {
                          var latest = records.OrderBy(record => record.RecordedAtUtc).Last();
                          return new ResourceLongRunningQueryDetails(latest.ResourceName, latest.ResourceType,
                                                                     records.Max(record => record.ElapsedSeconds),
                                                                     new DateTimeOffset(DateTime.SpecifyKind(latest.RecordedAtUtc, DateTimeKind.Utc)));
                      })
                      .ToList();
    }
}
