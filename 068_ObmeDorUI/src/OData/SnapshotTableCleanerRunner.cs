/*
 * Throttles requests to clean snapshot tables. RunIfNecessary pushes a signal, and the cleaner is
 * queued as background work at most once per 30-second window, and only when a signal arrived in
 * that window. Dispose ends the subscription first and then the subject.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using Autofac.AttributeExtensions;
using Serilog;
using System.Reactive;
using System.Reactive.Linq;
using System.Web.Caching;
using ObmeDor.UI.OData.MsSql;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.OData
{
    [SingleInstance(As = new[] { typeof(ISnapshotTableCleanerRunner) })]
    public class SnapshotTableCleanerRunner : ISnapshotTableCleanerRunner, IDisposable
    {
        private readonly Subject<Unit> _subject;
        private readonly IDisposable _subscription;
        public SnapshotTableCleanerRunner(ISnapshotTableCleaner snapshotTableCleaner, IWebHostingEnvironment backgroundWorkItemQueuer, IScheduler scheduler)
        {
            _subject = new Subject<Unit>();
            // Sample emits the latest signal at each 30-second tick on the given scheduler. Ten
            // calls within one window therefore queue one run, and a quiet window queues none.
            _subscription = _subject
                .Sample(TimeSpan.FromSeconds(30), scheduler)
                .Do(_ => backgroundWorkItemQueuer.QueueBackgroundWorkItem(snapshotTableCleaner.Run))
                .Subscribe();
        }

        public void RunIfNecessary()
        {
            _subject.OnNext(Unit.Default);
        }

        public void Dispose()
        {
            _subscription.Dispose();
            _subject.Dispose();
        }
    }
}
