/*
 * Checks the ordering rule of PublishModelRolesJob: the drop-old-roles job runs before any role
 * job, and a failed drop stops the role jobs from running. Both test jobs append to a shared log
 * in PerformAction. DropJob signals failure only by setting Exception, which IsInError reads, and
 * never by throwing.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using Pelvazo.Collections;
using Serilog;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class PublishModelRolesJobTests
    {
        private sealed class DropJob : Job, IDropOldModelRolesJob
        {
            private readonly List<string> _log;
            private readonly bool _fail;
            public DropJob(List<string> log, bool fail) { _log = log; _fail = fail; }
            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
            public WarehouseException Exception { get; private set; }
            /// <summary>
            /// A non-null Exception marks the job as in error. The second test relies on this to
            /// turn the drop into JobResult.Error without any exception being thrown.
            /// </summary>
            protected override bool IsInError => Exception != null;
            protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
            {
                _log.Add("drop");
                if (_fail) Exception = new WarehouseException("drop failed");
            }
        }

        private sealed class RoleJob : Job, IPublishModelRoleJob
        {
            private readonly List<string> _log;
            private readonly string _name;
            public RoleJob(List<string> log, string name) { _log = log; _name = name; }
            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
            /// <summary>
            /// Role jobs never fail and report no role, no user errors and no exception.
            /// </summary>
            public WarehouseException Exception => null;
            public IReadOnlyList<IUser> PublishRoleErrors => new IUser[0];
            public Maybe<IModelRole> Role => Maybe.None<IModelRole>();
            protected override void PerformAction(ILogger logger, CancellationToken cancellationToken) => _log.Add(_name);
        }

        [Fact]
        public void OldRolesAreDroppedBeforeEachRoleIsPublished()
        {
            var log = new List<string>();
            var job = new PublishModelRolesJob(new DropJob(log, false), new[] { new RoleJob(log, "Sales"), new RoleJob(log, "Finance") });

            job.RunAsync(Logger.None, CancellationToken.None).Wait();

            // The drop runs first, then the roles in the order they were passed to the
            // constructor.
            Assert.Equal(new[] { "drop", "Sales", "Finance" }, log);
            Assert.Equal(JobResult.Success, job.Result);
        }

        [Fact]
        public void AFailedDropStopsTheRolesFromBeingPublished()
        {
            var log = new List<string>();
            var role = new RoleJob(log, "Sales");
            var job = new PublishModelRolesJob(new DropJob(log, true), new[] { role });

            job.RunAsync(Logger.None, CancellationToken.None).Wait();

            // Only the drop ran, and Sales never reached its log entry.
            Assert.Equal(new[] { "drop" }, log);
            Assert.Equal(JobResult.Error, job.Result);
            // The role job that never started ends as Canceled and is not left pending.
            Assert.Equal(JobResult.Canceled, role.Result);
        }
    }
}
