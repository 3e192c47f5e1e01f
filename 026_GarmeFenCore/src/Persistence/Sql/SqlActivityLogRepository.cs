using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The activity log (dbo.ActivityLog) in the portal database, kept like the technical process log
    /// (SqlTechnicalProcessLogRepository): a record that can't be written is logged, not thrown; read back in insert
    /// order; pruned by start time, one batch a call.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISqlActivityLogRepository) })]
    public class SqlActivityLogRepository : ISqlActivityLogRepository
    {
        private const string DeleteSql = "DELETE TOP ({0}) FROM [dbo].[ActivityLog] WHERE [StartTime] <= {1}";

        private readonly ZentaRelConnector _zentaRelConnector;

        public SqlActivityLogRepository(ZentaRelConnector zentaRelConnector)
        {
            _zentaRelConnector = zentaRelConnector ?? throw new ArgumentNullException(nameof(zentaRelConnector));
        }

        public void Add(TimedActivityRecord timedActivityRecord)
        {
            try
            {
                using var context = _zentaRelConnector.FetchContext();
                context.ActivityLogs.InsertOnSubmit(new ActivityLog
                {
                    Task = timedActivityRecord.Task,
                    Details = timedActivityRecord.Details,
                    StartTime = timedActivityRecord.StartTime,
                    EndTime = timedActivityRecord.EndTime,
                    Duration = timedActivityRecord.Duration,
                    UserName = timedActivityRecord.UserName,
                    Session = timedActivityRecord.Session,
                    Request = timedActivityRecord.Request,
                    RequestPath = timedActivityRecord.RequestPath,
                    WebServerName = timedActivityRecord.WebServerName
                });
                context.SubmitChanges();
            }
            catch (Exception e)
            {
                Log.ForContext("task", timedActivityRecord.Task).Warning(e, "Error adding ActivityLog");
            }
        }

        public IEnumerable<TimedActivityRecord> All()
        {
            using var context = _zentaRelConnector.FetchContext();
            return context.ActivityLogs.OrderBy(l => l.Id).AsEnumerable()
                .Select(l => new TimedActivityRecord
                {
                    Task = l.Task,
                    Details = l.Details,
                    StartTime = l.StartTime,
                    EndTime = l.EndTime,
                    Duration = l.Duration,
                    UserName = l.UserName,
                    Session = l.Session,
                    Request = l.Request,
                    RequestPath = l.RequestPath,
                    WebServerName = l.WebServerName
                })
                .ToList();
        }

        public int DeleteOlderThan(int activityLogAgeDays, int batchSize)
        {
            using var context = _zentaRelConnector.FetchContext();
            return context.ExecuteCommand(DeleteSql, batchSize, DateTimeOffset.Now.AddDays(-activityLogAgeDays));
        }
    }
}
