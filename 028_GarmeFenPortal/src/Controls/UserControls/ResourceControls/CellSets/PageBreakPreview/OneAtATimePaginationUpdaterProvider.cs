/*
 * Hands out pagination updaters for one cell set resource, and cancels the previously issued
 * updater each time a new one is requested, so only the latest one is left uncancelled. Each
 * updater wraps a PaginationUpdater built from the given title height and from the printable area
 * of the resource's print page info. It also receives the current web context and
 * OnPaginationUpdated as its completion callback. That callback writes a finished print design
 * back to the resource while holding the session write lock.
 */
using System;
using System.Threading;
using Pelvazo.Attributes;
using GarmeFen.Core.Caching;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Printing;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.PageBreakPreview
{
    public class OneAtATimePaginationUpdaterProvider : IPaginationUpdaterProvider
    {
        private readonly Func<WebContext> _webContextProvider;
        private readonly CellSetResource _cellSetResource;
        private readonly IPrintPageInfoProvider _printPageInfoProvider;

        /// <summary>
        /// The last updater returned by Get, kept only so that the next Get can cancel it; it is
        /// null until the first call.
        /// </summary>
        private CancellablePaginationUpdater _previousPaginator;

        public OneAtATimePaginationUpdaterProvider([NotNull]Func<WebContext> webContextProvider,
                                                   [NotNull]CellSetResource cellSetResource,
                                                   [NotNull]IPrintPageInfoProvider printPageInfoProvider)
        {
            if (webContextProvider == null)
            {
                throw new ArgumentNullException("webContextProvider");
            }
            if (cellSetResource == null)
            {
                throw new ArgumentNullException("cellSetResource");
            }
            if (printPageInfoProvider == null)
            {
                throw new ArgumentNullException("printPageInfoProvider");
            }
            _webContextProvider = webContextProvider;
            _cellSetResource = cellSetResource;
            _printPageInfoProvider = printPageInfoProvider;
        }

        public IPaginationUpdater Get(IPivotTableMeasurer measurer, Pixels titleHeight)
        {
            if (_previousPaginator != null)
            {
                _previousPaginator.Cancel();
            }
            var pageSize = _printPageInfoProvider.Get(_cellSetResource).GetPrintableAreaSize();
            var pageInformation = new PivotTablePaginationPageInformation(titleHeight, pageSize, _cellSetResource);
            // The web context is read from the provider at this moment, so each updater gets the
            // context current when Get was called.
            var newPaginator = new CancellablePaginationUpdater(new PaginationUpdater(measurer, pageInformation), _webContextProvider(), OnPaginationUpdated);
            _previousPaginator = newPaginator;
            return newPaginator; 
        }

        private CellSetPrintDesign OnPaginationUpdated(CellSetPrintDesign result, CancellationToken cancellationToken)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                // The check happens inside the lock, so a cancelled run or a null result returns
                // null and leaves the resource's current print design untouched.
                if (cancellationToken.IsCancellationRequested || result == null)
                {
                    return null;
                }
                _cellSetResource.PrintDesign = result;
                return _cellSetResource.PrintDesign;
            }
        }
    }
}
