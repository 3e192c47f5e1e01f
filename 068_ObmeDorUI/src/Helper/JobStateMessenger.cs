/*
 * Streams progress snapshots of a running job to the client tied to its dispatch id until the job
 * finishes. Full-progress requests for that dispatch id, rate-limited, are handed to the
 * snapshotter together with a one-second interval.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.UI.ClientMessaging;
using ObmeDor.UICore;

namespace ObmeDor.UI.Helper
{
    public class JobStateMessenger : IJobStateMessenger
    {
        private IJobStateSnapshotter jobStateSnapshotter;
        private IClientMessenger clientMessenger;
        private IObservable<IFullJobProgressRequestEvent> fullJobProgressRequests;
        private IScheduler scheduler;

        public JobStateMessenger(IJobStateSnapshotter jobStateSnapshotter, IClientMessenger clientMessenger, IObservable<IFullJobProgressRequestEvent> fullJobProgressRequests, IScheduler scheduler)
        {
            this.jobStateSnapshotter = jobStateSnapshotter;
            this.clientMessenger = clientMessenger;
            this.fullJobProgressRequests = fullJobProgressRequests;
            this.scheduler = scheduler;
        }

        public Task MessageChangesUntilFinished<T>(IJobProgressTask<T> jobProgressTask)
            where T : class
        {
            // Only requests carrying this job's DispatchId pass. Throttle emits a request only
            // after one second passes with no newer one, so five requests 200 ms apart give one
            // value about a second after the last. Select drops the payload to Unit.
            var refreshRequests = fullJobProgressRequests.Where(r => r.DispatchId == jobProgressTask.DispatchId)
                                                         .Throttle(TimeSpan.FromSeconds(1), scheduler)
                                                         .Select(_ => Unit.Default);

            // Each snapshot is sent keyed by dispatch id. The Task completes when the snapshot
            // sequence completes, faults if it errors, and cannot be cancelled from here.
            return jobStateSnapshotter.SnapshotProgressUntilFinished(jobProgressTask, refreshRequests, TimeSpan.FromSeconds(1))
                                        .ForEachAsync(snapshot => clientMessenger.SendMessage(jobProgressTask.DispatchId, snapshot), CancellationToken.None);
        }
    }
}
