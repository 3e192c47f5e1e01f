/*
 * Turns the current cell set selection into a drill-through resource and saves a view state for it
 * under a key the caller supplies. PrepareDrillThrough first checks that the selection has
 * something to drill on, then picks a target. The target is a new DrillThroughCellSet when
 * Guid.Empty is passed, or when no id is passed and no accessible target exists; otherwise it is
 * an existing drill target of the source resource, limited to usable targets the security checker
 * allows. The target then drills through on the resource's own filter providers plus one built
 * from the selection. All steps read the resource through the shared cell set view state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Presentation.CellSets
{
    public class CellSetDrillThrough : ICellSetDrillThrough
    {
        private readonly ICellSetViewState _cellSetViewState;
        private readonly IResourceViewStateFactory _resourceViewStateFactory;
        private readonly IViewStateRepository _viewStateRepository;
        private readonly IUserProvider _user;
        private readonly ISecurityService _securityService;
        private readonly IDrillThroughSecurityChecker _drillThroughSecurityChecker;
        private readonly PreventConsumerDefaultDrillThrough _preventConsumerDefaultDrillThrough;
        private readonly IResourceFactory _resourceFactory;
        private readonly Serilog.ILogger _log;

        public CellSetDrillThrough(
            ICellSetViewState cellSetViewState,
            IResourceViewStateFactory resourceViewStateFactory,
            IViewStateRepository viewStateRepository,
            IUserProvider user,
            ISecurityService securityService,
            IDrillThroughSecurityChecker drillThroughSecurityChecker,
            PreventConsumerDefaultDrillThrough preventConsumerDefaultDrillThrough,
            IResourceFactory resourceFactory,
            Serilog.ILogger log)
        {
            _cellSetViewState = cellSetViewState;
            _resourceViewStateFactory = resourceViewStateFactory;
            _viewStateRepository = viewStateRepository;
            _user = user;
            _securityService = securityService;
            _drillThroughSecurityChecker = drillThroughSecurityChecker;
            _preventConsumerDefaultDrillThrough = preventConsumerDefaultDrillThrough;
            _resourceFactory = resourceFactory;
            _log = log;
        }

        /// <summary>
        /// Passing null lets GetDrillTargetResource take the first accessible target, or fall back
        /// to a new detail report when there is none.
        /// </summary>
        public void PrepareDefaultDrillTarget(ViewStateKey drillTargetViewStateKey)
        {
            PrepareDrillThrough(null, drillTargetViewStateKey);
        }

        /// <summary>
        /// Guid.Empty always selects the new detail report branch, even when accessible targets
        /// exist.
        /// </summary>
        public void PrepareNewDetailReport(ViewStateKey drillTargetViewStateKey)
        {
            PrepareDrillThrough(Guid.Empty, drillTargetViewStateKey);
        }

        /// <summary>
        /// Nothing is built or saved unless the selection check passes, so an empty or all-blank
        /// selection fails fast with a DrillThroughException.
        /// </summary>
        public void PrepareDrillThrough(Guid? drillTargetId, ViewStateKey drillTargetViewStateKey)
        {
            if (!SelectionCanBeDrilledThrough(_cellSetViewState.Selections))
            {
                throw new DrillThroughException("No valid selections for drill through", string.Empty);
            }

            Resource drillTargetResource = CreateDrillThroughResource(drillTargetId);
            // Null here means an explicit id matched no accessible target, or a non-localized
            // exception was logged and swallowed in CreateDrillThroughResource.
            if (drillTargetResource == null)
            {
                throw new DrillThroughException("Unable to create drill through resource", string.Empty);
            }

            // The view state is saved only after both checks above pass, so a failed drill leaves
            // nothing stored under the key.
            IResourceViewState viewState = _resourceViewStateFactory.Create(drillTargetResource, drillTargetViewStateKey);
            _viewStateRepository.Save(viewState);
        }

        /// <summary>
        /// Example: a selection holding only hierarchy header nodes and blank cells gives false,
        /// while one non-blank cell alone gives true.
        /// </summary>
        public bool SelectionCanBeDrilledThrough(IDataSelections selections)
        {
            return
                selections.Cells.Any(c => !c.IsBlank) ||
                selections.NodesAndHeaders.Any(n => !n.IsBlank && !n.IsHierarchyHeaderNode);
        }

        /// <summary>
        /// A LocalizedException is rethrown unchanged; any other exception is logged as a warning
        /// and becomes null, which PrepareDrillThrough turns into its own DrillThroughException.
        /// </summary>
        internal Resource CreateDrillThroughResource(Guid? drillTargetId)
        {
            try
            {
                IDrillTarget drillTargetResource = GetDrillTargetResource(drillTargetId);
                if (drillTargetResource == null)
                {
                    return null;
                }

                return drillTargetResource.DrillThroughOnProviders(ResourceInstance.Name, CreateDrillThroughFilterProvider().ToArray());
            }
            catch (Exception ex)
            {
                _log.Warning(ex, "Error preparing drill through resource");
                if (ex is LocalizedException)
                {
                    throw;
                }

                return null;
            }
        }

        private IEnumerable<IFilterProvider> CreateDrillThroughFilterProvider()
        {
            ResourceInstance.Query.CreateDomGenerator(ResourceInstance.Connection).ResolveDynamicDimensionality();

            // ToList fixes the provider instances, so the list inspected below is the same one
            // returned, and the selection provider is not created again on each enumeration.
            IEnumerable<IFilterProvider> filterProviders =
                ResourceInstance.CreateResourceFilterProviders()
                    .Append(new CellSetSelectionsFilterProvider(_cellSetViewState))
                    .ToList();

            // Example: if every applicable set covers only dimensions such as [Date] and
            // [Product], the measure group provider is appended; one set that includes [Measures]
            // prevents it.
            if (!filterProviders.SelectMany(GetFiltersApplicableToCatalog).Any(HasMeasuresDimension))
            {
                filterProviders = filterProviders.Append(new CellSetResourceMeasureGroupFilterProvider(ResourceInstance));
            }

            return filterProviders;
        }

        private IEnumerable<SetList> GetFiltersApplicableToCatalog(IFilterProvider filterProvider)
        {
            // Filters are matched against the catalog named by the connection's DatabaseName.
            return filterProvider.GetFiltersApplicableToCatalog(ResourceInstance.Connection.DatabaseName);
        }

        private static bool HasMeasuresDimension(SetList sets)
        {
            // This is an exact, case-sensitive string comparison against the bracketed name.
            return sets.Dimensionality.Any(dimension => dimension == "[Measures]");
        }

        private IDrillTarget GetDrillTargetResource(Guid? drillTargetId)
        {
            var drillSourceResource = (IDrillSource)ResourceInstance;
            if (ShouldCreateNewDetailReport(drillTargetId))
            {
                // This check also applies when the new report branch is reached only because no
                // accessible target exists, so a disabled flag then throws instead of returning
                // null.
                if (!ResourceInstance.DefaultDetailReportDrillThrough)
                {
                    throw new DrillThroughException(
                        "Default detail report drill-through is disabled on report", CellSetResourceText.Error_DefaultDetailReportDrillThroughDisabled);
                }
                
                // Permission checks run under the caller's identity before the system user context
                // is entered.
                EnsureUserCanCreateDefaultDetailReport();
                using (new SystemUserContext())
                {
                    // The new cell set is created inside the system user context and takes its
                    // parent and connection from the source resource.
                    DrillThroughCellSet drillThroughCellSet = _resourceFactory.Create<DrillThroughCellSet>();
                    drillThroughCellSet.Parent = ResourceInstance.Parent;
                    drillThroughCellSet.Connection = ResourceInstance.Connection;
                    return drillThroughCellSet;
                }
            }

            // With an explicit id, the target must be usable, allowed by the checker and match that
            // id. Without one, the first usable target the checker allows is taken.
            ResourceReference<Resource> drillTargetReference =
                drillTargetId.HasValue
                    ? AccessibleDrillTargets(drillSourceResource).SingleOrDefault(rr => rr.Id == drillTargetId.Value)
                    : AccessibleDrillTargets(drillSourceResource).FirstOrDefault();
            if (drillTargetReference == null)
            {
                return null;
            }

            // The reference is refreshed from persistence before its resource is taken for write
            // and cast to IDrillTarget.
            drillTargetReference.RefreshFromPersistence();

            return (IDrillTarget)drillTargetReference.ResourceForWrite;
        }

        private void EnsureUserCanCreateDefaultDetailReport()
        {
            // Explore permission is always required; design permission on DrillThroughCellSet is
            // required as well only when the prevent setting is on.
            _securityService.EnsureCanExplore(ResourceInstance.Properties, _user.User);
            if (_preventConsumerDefaultDrillThrough.Value)
            {
                _securityService.EnsureCanDesign(ResourceInstance.Organization, typeof(DrillThroughCellSet), _user.User);
            }
        }

        /// <summary>
        /// The query is lazy, so each enumeration calls the security checker again;
        /// ShouldCreateNewDetailReport and the lookup in GetDrillTargetResource each enumerate it
        /// separately.
        /// </summary>
        private IEnumerable<ResourceReference<Resource>> AccessibleDrillTargets(IDrillSource source)
        {
            return source.DrillTargets
                .Where(rr => rr.IsUsable)
                .Where(rr => _drillThroughSecurityChecker.CanDrillThrough(rr.ResourceProperties));
        }

        /// <summary>
        /// Examples: Guid.Empty gives true; null with no accessible targets gives true; null with
        /// targets, or any other id, gives false.
        /// </summary>
        private bool ShouldCreateNewDetailReport(Guid? drillTargetId)
        {
            return
                drillTargetId == Guid.Empty ||
                (!drillTargetId.HasValue && !AccessibleDrillTargets((IDrillSource)ResourceInstance).Any());
        }

        /// <summary>
        /// This is read from the view state on every access and is not cached.
        /// </summary>
        private CellSetResource ResourceInstance => _cellSetViewState.ResourceInstance;
    }
}
