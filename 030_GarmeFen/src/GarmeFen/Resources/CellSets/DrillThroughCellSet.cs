/*
 * A cell set that lists detail rows behind aggregated values, driven by a
 * DrillThroughAnalysisQuery. DrillThroughOnProviders clones the cell set, derives slicers and
 * filter sets from the given filter providers, picks a measure group when none is set, and builds
 * columns when the query has none. ApplyDefaults and OnLoad both cap the horizontal page size at
 * 500, so new and loaded cell sets keep the same limit. The hierarchy is always broken, and the
 * theme settings are fixed to drill-through themes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    [ResourceTypeInfo(typeof(DrillThroughCellSetTypeInfo))]
    public class DrillThroughCellSet : CellSetResource, IDrillTarget
    {
        public const uint DefaultMaxRowsForFactDimension = 10000;
        private DrillThroughAnalysisQuery _query;

        public DrillThroughAnalysisQuery DrillThroughQuery
        {
            get { return _query; }
            // Every assigned query gets the providers from CreateQueryFilterProviders appended.
            // Value must not be null, because the setter dereferences it at once.
            set
            {
                _query = value;
                _query.ExternalFilterProviders.AddRange(CreateQueryFilterProviders());
            }
        }

        /// <summary>
        /// Always reports true; assignments are ignored.
        /// </summary>
        public override bool BreakHierarchy
        {
            get { return true; }
            set { }
        }

        public override AnalysisQuery Query
        {
            get { return DrillThroughQuery; }
        }

        public override CellSetEvaluator CreateConcreteEvaluator()
        {
            return new DrillThroughCellSetEvaluator(this);
        }

        /// <summary>
        /// Excluded from serialization; set by the field initializer.
        /// </summary>
        [NonSerialized]
        private ICellSetThemeSettings _themeSettings = new DrillThroughThemeSettings();

        public override ICellSetThemeSettings CellSetThemeSettings
        {
            get { return _themeSettings; }
        }

        private readonly BestMeasureGroupFinder _bestMeasureGroupFinder;

        public DrillThroughCellSet()
        {
            DrillThroughQuery = new DrillThroughAnalysisQuery();
            _bestMeasureGroupFinder = new BestMeasureGroupFinder(this);
        }

        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);
            // Caps the page size, so 800 becomes 500 while 200 stays 200.
            PivotTableAppearance.HorizontalPageSize = Math.Min(500, PivotTableAppearance.HorizontalPageSize);

            // The row limit always comes from the application setting here, replacing any earlier
            // value.
            DrillThroughQuery.MaxRows = ApplicationSettings.Current.DrillThroughRowLimit;
        }

        protected override void OnLoad(IInsecureResourceService insecureResourceService)
        {
            base.OnLoad(insecureResourceService);
            // Repeats the cap for cell sets loaded from storage, whose saved page size may be
            // larger than 500.
            PivotTableAppearance.HorizontalPageSize = Math.Min(500, PivotTableAppearance.HorizontalPageSize);
        }

        public Resource DrillThroughOnProviders(LocalizableString sourceName, params IFilterProvider[] filterProviders)
        {
            // The result is a clone with a new identity, marked unsaved, and the original is left
            // as it is.
            DrillThroughCellSet cellSet = (DrillThroughCellSet)CloneAndReplaceGuid();
            cellSet.Name = cellSet.BuildDrillResourceName(sourceName);
            cellSet.MarkAsUnsaved();

            List<IFilter> filters = filterProviders.
                SelectMany(fp => fp.FilterComponentsForCatalog(Connection.DatabaseName)).ToList();

            // Fills the clone's slicers. The last argument is the inverse of the slicer/filter
            // swap switch.
            SetList targetSets = DrillTargetHelper.GetSetsForConnectionAndPopulateSlicers(Connection, filters, cellSet.Slicers, IsPersisted, !ResourceSwitch.SwapCellSetFiltersAndSlicers.Enabled);
            TopLevelMeasureRemover.Apply(targetSets);
            ICubeDefinition cubeDef = CubeDefinitionFactory.GetCubeDef(cellSet.Connection);

            // A measure group is only chosen when the query has none. Its name in brackets, such
            // as "[Sales]", is checked as a dimension; if one exists and the switch is on, MaxRows
            // drops to 10000.
            if (cellSet.DrillThroughQuery.MeasureGroup == null)
            {
                cellSet.DrillThroughQuery.MeasureGroup = _bestMeasureGroupFinder.BestMeasureGroup(filters);
                if (ResourceSwitch.FactDimensionDetailOptimization.Enabled &&
                    cubeDef.GetDimension("[" + cellSet.DrillThroughQuery.MeasureGroup.MeasureGroupName + "]") != null)
                {
                    cellSet.DrillThroughQuery.MaxRows = DefaultMaxRowsForFactDimension;
                }
            }

            SetList targetFilters = cellSet.Filters.ForConnection(cellSet.Connection);
            // Target sets go to the front of the filter list. If there are none and the list is
            // empty, the first level of the hierarchy returned for an empty name list is added, so
            // the filter list is never left empty.
            if (targetSets.Sets.Any())
            {
                targetFilters.Sets.InsertRange(0, targetSets.Sets);
            }
            else if (targetFilters.Sets.None())
            {
                string firstNonMatchingHierarchy = cubeDef.GetFirstNonMatchingHierarchy(Enumerable.Empty<string>());
                Pelvazo.Query.QueryParts.Level restrictAllFilter = new Pelvazo.Query.QueryParts.Level(
                    cubeDef.GetLevels(firstNonMatchingHierarchy).First().UniqueName);
                targetFilters.Sets.Add(restrictAllFilter);
            }

            Axis axis = cellSet.DrillThroughQuery.ColumnsAxis;
            // Columns are only built when the axis is missing or empty; existing columns are kept.
            if (axis == null || axis.Sets.Sets.None())
            {
                QueryHelper.CleanDrillThroughFilter(targetFilters, Connection);
                cellSet.DrillThroughQuery.UpdateColumns(cellSet.Connection, new CubeQueryDetails(this));
            }
            return cellSet;
        }
    }
}
