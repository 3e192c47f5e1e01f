/*
 * Declares turning a progress task, a stream of full-progress requests and a snapshot interval
 * into an observable of job progress view models. T must be a reference type.
 */
using System;
using System.Reactive;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Models.BackgroundTasks;

namespace ObmeDor.UI.Helper;

public interface IJobStateSnapshotter {
    IObservable<IJobProgressViewModel> SnapshotProgressUntilFinished<T>(IJobProgressTask<T> progressTask, IObservable<Unit> fullProgressRequests, TimeSpan snapshotInterval) where T : class;
}
