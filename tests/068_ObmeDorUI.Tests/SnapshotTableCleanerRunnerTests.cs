/*
 * Checks that repeated cleanup requests to the snapshot table cleaner runner collapse into a
 * single background work item once the sampling window passes. A historical scheduler drives the
 * window, so time advances only when the test says so. The hosting mock captures queued work
 * instead of running it. The test then runs the captured item by hand to check that it reads the
 * organization list.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using Moq;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.OData;
using ObmeDor.UI.OData.MsSql;
using Pelvazo.Web.Core;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class SnapshotTableCleanerRunnerTests
    {
        // The OData controller asks its runner to clean up old snapshot tables; within the sample window the runner
        // queues 068's registered cleaner as one background work item, which runs through every organization.
        [Fact]
        public async Task A_cleanup_request_queues_the_registered_snapshot_cleaner_once_per_sample_window()
        {
            var queued = new List<Func<CancellationToken, Task>>();
            var hosting = new Mock<IWebHostingEnvironment>();
            // Queued items are kept and not run, so the test decides when the cleanup executes.
            hosting.Setup(h => h.QueueBackgroundWorkItem(It.IsAny<Func<CancellationToken, Task>>()))
                   .Callback((Func<CancellationToken, Task> item) => queued.Add(item));
            var persistence = new Mock<IPersistenceManager>();
            // There are no organizations, so the cleaner visits none, but it still has to read the
            // list.
            persistence.SetupGet(p => p.AllOrganizations).Returns(Array.Empty<GarmeFen.Core.Security.Organization>());
            var scheduler = new HistoricalScheduler();

            var builder = new ContainerBuilder();
            // Scanning the cleaner's assembly registers the runner and the cleaner through their
            // attributes.
            builder.RegisterAttributedClasses(typeof(SnapshotTableCleaner).Assembly);
            builder.RegisterInstance(hosting.Object);
            builder.RegisterInstance(scheduler).As<IScheduler>();
            builder.RegisterInstance(persistence.Object);
            builder.RegisterInstance(Mock.Of<ITableSnapshotter>());
            builder.RegisterInstance(Mock.Of<IConfiguredWarehouseServerFactory>());
            builder.RegisterInstance(Logger.None).As<Serilog.ILogger>();
            using var container = builder.Build();
            var runner = container.Resolve<ISnapshotTableCleanerRunner>();

            runner.RunIfNecessary();
            // The second request falls within the same window and must not queue a second item.
            runner.RunIfNecessary();
            // This advances virtual time by 30 seconds so the sampled request is released. A
            // historical scheduler never moves on its own.
            scheduler.AdvanceBy(TimeSpan.FromSeconds(30));

            var run = Assert.Single(queued);
            // Running the captured item is what reaches the persistence manager checked below.
            await run(CancellationToken.None);
            persistence.VerifyGet(p => p.AllOrganizations);
        }
    }
}
