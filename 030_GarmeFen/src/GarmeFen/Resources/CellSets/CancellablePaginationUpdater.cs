using System;
using System.Threading;
using Pelvazo.Threading;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// Basic <see cref="IPaginationUpdater"/> implementation.
    /// </summary>
    public class CancellablePaginationUpdater : IPaginationUpdater
    {
        readonly IEvaluationContext   _context;            // The evaluation context to be applied when updating page setup
        readonly ICancellablePaginationUpdater _updater;           // The pagination updater being wrapped
        readonly Func<CellSetPrintDesign, CancellationToken, CellSetPrintDesign> _onCompleted; // Updates the page setup when the inner updater completes 
       
        readonly object _tokenLock;
        CancellationTokenSource _tokenSource;

        /// <summary>
        /// Creates a new instance of <see cref="CancellablePaginationUpdater"/>.
        /// </summary>
        public CancellablePaginationUpdater(ICancellablePaginationUpdater updater, IEvaluationContext context, Func<CellSetPrintDesign, CancellationToken, CellSetPrintDesign> onCompleted)
        {
            _updater    = updater;
            _context    = context;
            _onCompleted = onCompleted;
            _tokenLock  = new object();
        }

        /// <summary>
        /// Updates the page setup with the pagination rendered by the wrapped updater.
        /// </summary>
        /// <param name="printDesign">Former page setup.</param>
        /// <returns>New page setup.</returns>
        public CellSetPrintDesign UpdatePagination(CellSetPrintDesign printDesign)
        {
            try
            {
                var cancellationToken = InitializeTokenSource();
                // When cancelled, Update returns null, and _onCompleted receives that null with
                // the same token, which stays usable until the finally block disposes its source.
                return _onCompleted(Update(printDesign, cancellationToken), cancellationToken);
            }
            finally
            {
                DisposeTokenSource();
            }
        }

        public void Cancel()
        {
            // Shares the lock with DisposeTokenSource, so Cancel never touches a disposed source;
            // a call while no update is running finds null and does nothing.
            lock (_tokenLock)
            {
                _tokenSource?.Cancel();
            }
        }

        CancellationToken InitializeTokenSource()
        {
            lock (_tokenLock)
            {
                _tokenSource ??= new CancellationTokenSource();
                return _tokenSource.Token;
            }
        }

        void DisposeTokenSource()
        {
            lock (_tokenLock)
            {
                _tokenSource.Dispose();
                _tokenSource = null;
            }
        }

        CellSetPrintDesign Update(CellSetPrintDesign printDesign, CancellationToken cancellationToken)
        {
            // If already cancelled, the context is never entered.
            if (cancellationToken.IsCancellationRequested) return null;
            try
            {
                // The override ends before _onCompleted runs, so the completion step does not run
                // under this context.
                using (_context.OverrideContext())
                {
                    return _updater.UpdatePagination(printDesign, cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                // Only cancellation becomes null; any other exception propagates out of
                // UpdatePagination.
                return null;
            }
        }
    }
}
