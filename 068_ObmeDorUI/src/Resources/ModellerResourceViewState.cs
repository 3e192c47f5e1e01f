/*
 * Pairs a typed resource with its view-state key and hands out validation runs, each tagged with
 * an increasing sequence number and its own cancellation token. Starting a run first cancels the
 * previous one, so at most one run's token is live at a time. Start and stop share one lock, so a
 * sequence increment and a token swap never interleave with a concurrent stop.
 */
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    internal class ModellerResourceViewState<T> : IResourceViewState, IValidationRunManager where T : Resource
    {
        private int _sequenceNumber;
        private CancellationTokenSource _cancellationTokenSource;
        private readonly object _runStartLock;

        public ModellerResourceViewState(T typedResource, ViewStateKey viewStateKey)
        {
            ViewStateKey = viewStateKey;
            Resource = typedResource;
            _runStartLock = new object();
        }

        public ViewStateKey ViewStateKey { get; }

        Resource IResourceViewState.Resource
        {
            get { return Resource; }
        }

        public T Resource { get; }

        public ThemeStack ThemeOverrides
        {
            // A new ThemeStack is built on every read, so changes made to the returned stack are
            // not kept.
            get { return new ThemeStack(); }
        }

        public ValidationRun StartValidationRun()
        {
            lock (_runStartLock)
            {
                // The previous run's token is cancelled before the new source replaces it;
                // otherwise the older run would never observe cancellation.
                StopCurrentRun();
                _sequenceNumber++;
                _cancellationTokenSource = new CancellationTokenSource();
                return new ValidationRun(_sequenceNumber, _cancellationTokenSource.Token);
            }
        }

        public void StopCurrentRun()
        {
            lock (_runStartLock)
            {
                if (_cancellationTokenSource == null)
                    return;
                _cancellationTokenSource.Cancel();
                // Clearing the field makes a second stop, or a stop before any run, a no-op.
                _cancellationTokenSource = null;
            }
        }
    }
}
