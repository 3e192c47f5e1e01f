/*
 * Works out which measure sets give query context to slicer sets. MeasureFilters chooses between
 * no extra sets and a list built from measure groups named by the catalog's external filters and,
 * when a resource switch is on, by the preceding slicers' filters. Names are combined without
 * duplicates, the cube's default measure stands in when none are found, and each result is flagged
 * as context-only. The external-filter groups are looked up once per instance and cached.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Slicers
{
    public interface IMeasureContext
    {
        IEnumerable<ISet> MeasureFilters(IEnumerable<ISet> setsToBeFiltered, SetList extraFilters);
    }

    public class MeasureContextFromFilters : IMeasureContext
    {
        private readonly ICubeConnectionInfo connection;
        private readonly IFilterProvider externalFilterProvider;
        private IEnumerable<MeasureGroup> _externalFilterMeasureGroups;

        public MeasureContextFromFilters(ICubeConnectionInfo connection, IFilterProvider externalFilterProvider)
        {
            this.connection = connection;
            this.externalFilterProvider = externalFilterProvider;
        }

        /// <summary>
        /// Only the first set's dimensionality is checked, so it decides for all of them, and an
        /// empty sequence makes First() throw.
        /// </summary>
        public IEnumerable<ISet> MeasureFilters(IEnumerable<ISet> setsToBeFiltered, SetList extraFilters)
        {
            return setsToBeFiltered.First().Dimensionality.IsMeasuresOnly() ? Enumerable.Empty<ISet>() : GetMeasureGroupsOrDefaultMeasure(extraFilters);
        }

        private IEnumerable<ISet> GetMeasureGroupsOrDefaultMeasure(SetList extraFilters)
        {
            var externalFilterMeasureGroups = ExternalFilterMeasureGroups;
            // The preceding slicers' filters count only when the
            // MeasureContextFromPrecedingSlicers switch is enabled; otherwise only external
            // filters shape the context.
            var otherMeasureGroups = !ResourceSwitch.MeasureContextFromPrecedingSlicers.Enabled
                                        ? Enumerable.Empty<MeasureGroup>()
                                        : MeasureGroups(extraFilters.ToEnumerable());
            // External groups come first, so DistinctBy keeps an external group over a same-named
            // one from extraFilters. DefaultMeasure is read while the arguments are built, so the
            // cube definition is fetched even when groups exist. Select is deferred, so marking
            // happens only as the caller enumerates.
            var measureGroups = externalFilterMeasureGroups.Concat(
                                                            otherMeasureGroups)
                                                           .DistinctBy(mg => mg.MeasureGroupName)
                                                           .DefaultIfEmpty(DefaultMeasure)
                                                           .Select(MarkIsForContextOnly);
            return measureGroups;
        }

        /// <summary>
        /// Changes the passed set itself and returns it, so the caller's objects carry the flag.
        /// </summary>
        private static ISet MarkIsForContextOnly(ISet measureSet)
        {
            measureSet.SetIsForContextOnly(true);
            return measureSet;
        }

        private ISet DefaultMeasure
        {
            get { return new Measure(CubeDefinitionFactory.GetCubeDef(connection).DefaultMeasure.UniqueName).ToSet(); }
        }

        /// <summary>
        /// The cache is filled on first read and kept for the instance's lifetime; an empty list is
        /// cached as well, so later provider changes are not seen.
        /// </summary>
        private IEnumerable<MeasureGroup> ExternalFilterMeasureGroups
        {
            get { return _externalFilterMeasureGroups ?? (_externalFilterMeasureGroups = FindExternalFilterMeasureGroups()); }
        }

        private List<MeasureGroup> FindExternalFilterMeasureGroups()
        {
            return MeasureGroups(externalFilterProvider.GetFiltersApplicableToCatalog(connection.DatabaseName));
        }

        /// <summary>
        /// Builds a new list with one MeasureGroup per name returned for the given filters.
        /// </summary>
        private List<MeasureGroup> MeasureGroups(IEnumerable<SetList> externalFilters)
        {
            return MeasureGroupNames.GetMeasureGroupNames(externalFilters, connection).Select(mg => new MeasureGroup(mg)).ToList();
        }
    }
}
