/*
 * Holds per-view state for a cell set resource. This covers the resource, two snapshot caches, a
 * snapshot repository, a page manager, theme overrides, and the user's current and context
 * selections. Print design mode, together with whether the chart or pivot table is displayed,
 * decides which cache and snapshot are used: paging for the table, full for charts and print
 * design. Selections are rebuilt from client selections against the current snapshot. Snapshots
 * are produced by creating an evaluator from the factory and handing it to a cache.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.CellSets.Snapshots;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public class CellSetViewState : ICellSetViewState
    {
        private readonly CellSetResource               _resource;
        private readonly IPaginationUpdaterProvider    _paginationUpdaterProvider;
        /// <summary>
        /// A null field means no selection. The matching getters substitute DataSelections.Empty.
        /// </summary>
        private          IDataSelections               _contextSelections;
        private          IDataSelections               _selections;
        /// <summary>
        /// Null unless assigned through CellSetEvaluatorFactory.
        /// </summary>
        private          ICellSetEvaluatorFactory      _cellSetEvaluatorFactory;

        /// <summary>
        /// Every argument except themeOverrides is checked, and a null throws ArgumentNullException
        /// naming that parameter.
        /// </summary>
        public CellSetViewState(CellSetResource resource, ISnapshotRepository snapshotRepository, ICellSetPageManager pageManager, 
            ISnapshotCache fullCache, ISnapshotCache pagingCache, ThemeStack themeOverrides, [NotNull]IPaginationUpdaterProvider paginationUpdaterProvider)
        {
            _resource                  = resource ?? throw new ArgumentNullException(nameof(resource));
            _paginationUpdaterProvider = paginationUpdaterProvider ?? throw new ArgumentNullException(nameof(paginationUpdaterProvider));
            FullSnapshotCache          = fullCache ?? throw new ArgumentNullException(nameof(fullCache));
            PagingSnapshotCache        = pagingCache ?? throw new ArgumentNullException(nameof(pagingCache));
            SnapshotRepository         = snapshotRepository ?? throw new ArgumentNullException(nameof(snapshotRepository));
            PageManager                = pageManager ?? throw new ArgumentNullException(nameof(pageManager));
            // ThemeOverrides is the only unchecked argument and may be null.
            ThemeOverrides             = themeOverrides;
        }

        public CellSetResource ResourceInstance
        {
            get { return _resource; }
        }

        public ThemeStack ThemeOverrides { get; }

        public Theme ResourceTheme
        {
            get { return _resource.ResourceTheme; }
        }

        public ChartAppearanceSettings ChartAppearance
        {
            get { return _resource.ChartAppearance; }
        }

        public IPivotTableAppearanceSettings PivotTableAppearance
        {
            get { return _resource.PivotTableAppearance; }
        }

        public ISnapshotCache PagingSnapshotCache           { get; }
        public ISnapshotCache FullSnapshotCache             { get; }

        public ISnapshotCache PivotTableSnapshotCache
        {
            get
            {
                // Outside print design mode the table reads from the paging cache; print design
                // uses the full cache.
                if (!IsInPrintDesignMode)
                    return PagingSnapshotCache;

                return FullSnapshotCache;
            }
        }

        public IEnumerable<ISnapshotCache> FormattableSnapshotCaches
        {
            get
            {
                // Yields zero, one or both caches: the paging cache when the pivot table is
                // displayed, and the full cache when the chart is displayed or print design is on.
                // For example, table only and not in print design yields just the paging cache.
                if (IsPivotTableVisible)
                    yield return PagingSnapshotCache;

                if (IsChartVisible || IsInPrintDesignMode)
                    yield return FullSnapshotCache;
            }
        }

        public ISnapshotRepository SnapshotRepository       { get; }
        public ICellSetPageManager PageManager              { get; }

        private bool IsPivotTableVisible
        {
            get { return _resource.DisplayPivotTable; }
        }

        public bool IsChartVisible
        {
            get { return _resource.DisplayChart; }
        }

        public bool CanEdit
        {
            // Evaluated against the current user on every read, not stored.
            get { return SecurityService.CanDesignType(_resource, User.CurrentUser); }
        }

        public bool CanDistribute
        {
            get { return SecurityService.CanDistribute(_resource, User.CurrentUser); }
        }

        public bool IsValidCellSet
        {
            // True only when the repository has a snapshot for the current paging rectangle. The
            // full snapshot is not consulted.
            get { return SnapshotRepository.GetSnapshotForPage(PageManager.PagingRectangle) != null; }
        }

        public IDataSelections ContextSelections
        {
            get { return _contextSelections ?? DataSelections.Empty; }
            set { _contextSelections = value; }
        }

        public IDataSelections Selections
        {
            get { return _selections ?? DataSelections.Empty; }
            set { _selections = value; }
        }

        public void UpdateSelections(ClientSelections clientSelections)
        {
            // When no snapshot is available, the existing selections are left unchanged.
            var snapshot = GetSnapshot();
            if (snapshot != null)
                Selections = clientSelections.ToDataSelections(snapshot);
        }

        public void UpdateContextSelections(ClientSelections clientSelections)
        {
            var snapshot = GetSnapshot();
            if (snapshot != null)
                ContextSelections = clientSelections.ToDataSelections(snapshot);
        }

        public ICellSetSnapshot GetSnapshot()
        {
            // && binds tighter than ||, so the condition is (full snapshot exists and print design
            // mode) or chart visible. When the chart is visible, FullSnapshot is returned whatever
            // its value.
            if(SnapshotRepository.FullSnapshot != null && IsInPrintDesignMode || IsChartVisible)
                return SnapshotRepository.FullSnapshot;

            // Otherwise the page snapshot is used if a paging rectangle is set. With no rectangle
            // the method returns null, which the Update methods treat as having no snapshot.
            if (!PageManager.PagingRectangle.IsNone)
                return SnapshotRepository.GetSnapshotForPage(PageManager.PagingRectangle);

            return null;
        }

        public bool IsInPrintDesignMode { get; set; }
        public bool ShowHiddenMembers { get; set; }

        public ICellSetEvaluator CreateEvaluator(ICellSetEvaluatorFactory cellSetEvaluatorFactory)
        {
            // Each call builds a new evaluator and copies the current ShowHiddenMembers value into
            // it. Changing the flag later does not affect evaluators already created.
            var cellSetEvaluator = cellSetEvaluatorFactory.Create(_resource);
            cellSetEvaluator.ShowHiddenMembers = ShowHiddenMembers;
            return cellSetEvaluator;
        }

        public CellSetPrintDesign PrintDesign
        {
            get { return _resource.PrintDesign; }
        }

        public IEnumerable<INodeAddress> SelectedColumnNodes
        {
            get { return Selections.SelectedColumnNodes; }
        }

        public IEnumerable<INodeAddress> SelectedRowNodes
        {
            get { return Selections.SelectedRowNodes; }
        }

        public IEnumerable<IPelvazoTuple> SelectedCells
        {
            get { return Selections.CellTuples; }
        }

        public IPaginationUpdater GetPaginationUpdater(IPivotTableMeasurer measurer, Pixels titleHeight)
        {
            return _paginationUpdaterProvider.Get(measurer, titleHeight);
        }

        public CellSetSnapshot GetCurrentSnapshot()
        {
            // Passes a freshly created evaluator to GetSnapshot on the cache chosen by
            // PivotTableSnapshotCache.
            return GetSnapshotFromCache(PivotTableSnapshotCache);
        }

        public CellSetSnapshot GetExistingSnapshot()
        {
            // Unlike GetCurrentSnapshot, this creates no evaluator; it only asks the cache for the
            // snapshot it already holds.
            return GetExistingSnapshotFromCache(PivotTableSnapshotCache);
        }

        public CellSetSnapshot GetExistingSnapshotFromCache(ISnapshotCache cache)
        {
            return cache.GetExistingSnapshot();
        }

        public void PopulateSelections(CellSetSelectionSetBuilder selectionSetBuilder)
        {
            // The builder receives Selections, not ContextSelections.
            selectionSetBuilder.PopulateSelections(Selections);
        }

        private CellSetSnapshot GetSnapshotFromCache(ISnapshotCache cache)
        {
            var cellSetEvaluator = CreateEvaluator(CellSetEvaluatorFactory);
            return cache.GetSnapshot(cellSetEvaluator);
        }

        public ICellSetEvaluatorFactory CellSetEvaluatorFactory
        {
            // While no factory has been set, every read creates a new default factory, and that
            // factory is not stored.
            get { return _cellSetEvaluatorFactory ?? new CellSetEvaluatorFactory(); }
            set { _cellSetEvaluatorFactory = value; }
        }
    }
}
