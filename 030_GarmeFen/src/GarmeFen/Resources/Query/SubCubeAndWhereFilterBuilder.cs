using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Query {
    /// <summary>
    /// Used to distribute external filter pages into subcube and where sections, this class analyzes the filters and detects
    /// & removes any "subcube specific" filter members that conflict with the query dimensionality (hence would cause a query error), as
    /// well as orders the filters in decending precedence (i.e maintaining proper filter precedence).
    /// </summary>
    internal class SubCubeAndWhereFilterBuilder {
        private ICubeDefinition cubeDef;
        private readonly HashSet<string> _possibleDimensionConflicts;
        private readonly HashSet<string> _possibleHierarchyConflicts;
        private readonly HashSet<string> _baseHierarchyConflicts;

        public SubCubeAndWhereFilterBuilder(ICubeDefinition cubeDef) {
            this.cubeDef = cubeDef;
            this.ApplyFilterPrecedence = true;
            this._possibleDimensionConflicts = new HashSet<string>();
            this._possibleHierarchyConflicts = new HashSet<string>();
            this._baseHierarchyConflicts = new HashSet<string>();
        }

        /// <summary>
        /// When the dimensionality of filters containing dynamic sets, either:
        /// - The entirety of the filter page will be put into the where clause (this setting is true), or
        /// - A single set will be created, containing any restricting members, the where clause will
        /// be filled with all members up to the point of contact.
        ///
        /// As of 2024 MAR 05, we discovered that having dynamic sets in the subcube (2nd case) causes
        /// some queries to hang forever - CubeDynamicSetTest36. This is because of an issue with how BI handles
        /// soft-deleted members with dynamic sets in the subquery - one requirement is to move them to the where clause where
        /// they hang. (see comment in DevOps item 58220)
        /// </summary>
        public bool EnforceSubCubeFiltering { get; set; }

        /// <summary>
        /// Temporarily allow to globally set settings for deciding whether to apply filter precedence.
        /// </summary>
        internal bool ApplyFilterPrecedence { get; set; }

        /// <summary>
        /// Creates the subcubes to utilize the set filters. Creates one SubCube or more, depending on the pelvazo calculation dimensions, MDX limitations, and
        /// filter hierarchy conflicts. Thus, any calc dimensions may break out of the filters and be put in a wrapped SubCube to enable certain MDX calc behavior.
        ///
        /// Overridden set filters will be separated to prevent referring to overridden members.
        /// ex. Market.[_CALCULATION_PASS_DEPTH_0]=[GREATER_NY] overrides Market.City=[NYC] so only operate on the more distant ancestor.
        ///
        /// Subcube set filters will be moved into the Where clause when they are dependent on lower levels of calcs in the query.
        ///   Analyze processes hierarchy by hierarchy in the filters to determine whether they are "subcube specific" and can be applied to the whole query.
        ///   "Subcube specific" filters will be moved into the relevant subcube(s).
        ///
        /// </summary>
        /// <param name="filters">Set filters</param>
        /// <param name="possibleHierarchyConflicts">Calculation dimensionality.</param>
        /// <returns>List of subcube structures to wrap around the MDX calc.</returns>
        public IReadOnlyList<CubeLevel> BuildSubCubes(IEnumerable<SetList> filters, IEnumerable<string> possibleHierarchyConflicts) {

            SetPossibleDimensionalityConflicts(possibleHierarchyConflicts);
            // Kept apart from the per-page sets, which get replaced and added to during the build,
            // so the measure checks still see the query's own dimensionality.
            _baseHierarchyConflicts.Init(possibleHierarchyConflicts);
            IEnumerable<SetList> layers = ExtractFilterLayers(filters);
            layers = RemoveLevels(layers);
            return BuildSubCubeStack(layers);
        }

        private IEnumerable<SetList> ExtractFilterLayers(IEnumerable<SetList> filters) {
            // Snapshot copy of the filters to guard against any mutating of the backing filters.
            IReadOnlyList<SetList> copyFilters = SnapshotExternalFilters(filters);

            copyFilters.ForEach(FlattenSingularCustomSets);

            // Restructure filter pages by sets dimensionality.
            List<SetList> layers = DrillTargetHelper.ExtractSubCubeFiltersIntoLayers(copyFilters);

            // Reorder filter pages to emulate the UI Filter Precedence.
            if(ApplyFilterPrecedence) {
                // Reorders the layers in place before levels are removed and the stack is built.
                SetListFilterPrecedence.ApplyFilterPrecedence(layers);
            }

            return layers;
        }

        private static IReadOnlyList<SetList> SnapshotExternalFilters(IEnumerable<SetList> filters) {
            // Materialized with ToArray, so this copy is taken once.
            return filters.Select(filter => filter.ShallowCopy()).ToArray();
        }

        /// <summary>
        /// A "level" filter is specified by a whole hierarchy, not just a member.  If the hierarchy is not the same hierarchy as
        /// any hierarchy in the calc dimensionality, then we can just remove the level.  It doesn't contribute anything to the query.
        ///
        /// We can't remove leaf dims, as the leaf dim change detection code pass "[DimensionName].LevelMembers".
        ///
        /// You can't have a filter on a higher level, as withough a specific value it's not clear how you would
        /// aggregate.
        ///
        /// Removing the filter caused trouble, as it impacted other queries which did not zero, since previously if a query failed to zero, the query
        /// would spit out a null value from the server.
        /// </summary>
        private IEnumerable<SetList> RemoveLevels(IEnumerable<SetList> filters) {
            // Remove whole hierarchy filters, which regardless of the type do not multiply (aggregate) values.
            foreach(SetList level in filters) {
                // Whole hierarchy filters are dropped only from groups with a single
                // dimensionality; groups spanning several keep every set.
                level.Sets.Init(level.Sets
                    .GroupByDimensionality()
                    .SelectMany(g => g.IsSingular() ? g.Where(f => !IsWholeHierarchyFilter(f)): g)
                    .ToArray());

                // Pages left empty are removed, so the subcube stack gets no empty levels.
                if(level.Sets.Any()) {
                    yield return level;
                }
            }
        }

        private bool IsWholeHierarchyFilter(ISet set) {
            Level? level = set.ToEnumerable().FlattenSingularCustomSets().SingleOrDefaultIfMore() as Level;
            IPelvazoHierarchy? hierarchy = cubeDef.GetHierarchy(level?.Hierarchy);

            // The level is dropped only when it is the page's single element, not a template, not
            // time intelligence, and its dimension has an unknown member.
            return level != null && level.TemplateInstances.None() && hierarchy != null
                    && hierarchy.HierarchyOrigin != PelvazoHierarchyOrigin.TimeIntelligence
                    && cubeDef.DimensionHasUnknownMember(hierarchy.DimensionUniqueName);
        }


        /// <summary>
        /// The Where clause is computed when filters have multiple hierarchies on the same dimension.
        /// The Subcube is created to apply filter subsets.
        /// The subcube maintains lineage through visual grained queries.
        /// </summary>
        private IReadOnlyList<CubeLevel> BuildSubCubeStack(IEnumerable<SetList> filters) {
            // Materialized once, since the lookup of the layers above each filter enumerates this
            // again for every layer; the loop therefore runs from the last page toward the first.
            IEnumerable<SetList> reversed = [.. filters.Reverse()];

            CubeLevel queryLevel = new CubeLevel();
            List<CubeLevel> subCubeLevels = new List<CubeLevel> { queryLevel };

            // If we already use sets to enforce subcubing, or if any document needs to enforce subcubing, use it for all.
            bool needsSubCubeFilters = EnforceSubCubeFiltering; 

            foreach(SetList filter in reversed) {
                MoveMeasuresToBottomWhereClause(queryLevel, filter);

                if(!filter.Sets.None()) {
                    CubeLevel level;

                    // Once set, this flag stays true for the rest of the loop, so every later page
                    // goes whole into its own subcube and nothing more is pulled into the query
                    // level's where clause.
                    if(needsSubCubeFilters) {
                        level = new CubeLevel(filter);
                    } else {
                        if(ExtractSetsIntoBottomWhereClause(filter, queryLevel, out level)) {
                            //TFS #352043 To prevent query hang, when one layer needs subcube filters, use them in all layers.
                            needsSubCubeFilters = true;
                        }
                    }
                    // Runs for every new level, including those built directly from the filter
                    // page, so a dynamic set in any subcube picks up the where sets of all the
                    // pages that come after it in this reversed order.
                    AddContextToDynamicSubCube(level, reversed.After(filter));

                    subCubeLevels.Add(level);
                }
            }

            // Reverse back in order to maintain order the levels.
            subCubeLevels.Reverse();

            return subCubeLevels;
        }

        /// <summary>
        /// If measures are used in a filter, and the query does not already contain measures, we move the filter to the "query level", which is a
        /// hyper-cube that contains the where clause.  This is because we cannot use any measures in the intermediate levels as these are
        /// where the calcs reside, which could be time intelligence or "full query level" calcs.  If there are only the measures, they could be
        /// moved to the subcube "intermediate" levels, however, given slice filters are currently in the where clause it makes sense to move
        /// measures there.
        /// </summary>
        /// <param name="queryLevel"></param>
        /// <param name="filterLevel"></param>
        private void MoveMeasuresToBottomWhereClause(CubeLevel queryLevel, SetList filterLevel) {
            // When the query already uses measures, measure filters stay on their own page and
            // follow the normal subcube or where rules.
            if(QueryAlreadyContainsMeasures(queryLevel)) return;

            IReadOnlyList<ISet> measureSets = MeasureFilterSets(filterLevel).ToList();
            if(measureSets.Any()) {
                queryLevel.Where.Sets.AddRange(measureSets);
                filterLevel.Sets.RemoveRange(measureSets);

                // After measures are moved, later pages treat them as a possible conflict.
                AddPossibleDimensionalityConflicts("[Measures]".ToEnumerable());
            }
        }

        private bool QueryAlreadyContainsMeasures(CubeLevel queryLevel) {
            return _baseHierarchyConflicts.Contains("[Measures]") || queryLevel.Where.Dimensionality.Contains("[Measures]");
        }

        /// <summary>
        /// Can't move filtered members to where clause which contain measures in hierarchies that are supplied to queries.
        /// Ex. [24 Month Period GOT Stock Schedule Calc] cannot be in the where clause.
        /// </summary>
        /// <param name="filterLevel">Individual filter page.</param>
        /// <returns>Filtered sets that contain measures and are valid for the current Where clause.</returns>
        private static IEnumerable<ISet> MeasureFilterSets(SetList filterLevel) {
            // A set qualifies only if every flattened element is a measure. All on an empty
            // flattening also returns true, so an empty custom set is moved as well.
            return filterLevel.Sets.Where(set => set.FlattenCustomSet().All(IsMeasureFilter));
        }

        /// <summary>
        /// Gets a value indicating whether or not the set is a Measure filter.
        /// Simple "Unwrapping" may not be enough, so we may have to walk the tree in the future.
        /// This check may change with BI StringSets, e.g. you cannot export [Measures].MemberValue.UniqueName=|A,B|.
        /// </summary>
        /// <param name="set">Filter set member page.</param>
        private static bool IsMeasureFilter(ISet set) {
            return QueryPart.UnwrapSets(set) is Measure;
        }

        /// <summary>
        /// Extracts non-conflicting members of sets into the Where clause
        /// Retains conflicting members in the Subcubes
        /// Stops everything when dynamic sets are hit (DynamicSetStrength contains Where).
        /// </summary>
        /// <param name="filterLevel">Individual filter page.</param>
        /// <param name="queryLevel">Query part to retain for future filter page use.</param>
        /// <param name="level">Stores the Subcube and Where sets.</param>
        /// <returns>True if has dynamic set that needs to read values in upper filter levels.</returns>
        private bool ExtractSetsIntoBottomWhereClause(SetList filterLevel, CubeLevel queryLevel, out CubeLevel level) {
            // Extract sets in filter page balancing between subcube and where clause.
            level = SeparateSetsIntoSubCubeAndWhere(filterLevel, bottomLevel: false);

            // Checked before the where sets are moved out below, because after the move a dynamic
            // set in the where part would no longer be visible on this level.
            bool containsDynamicSet = ContainsDynamicSet(level.SubCube) || ContainsDynamicSet(level.Where);

            AddPossibleDimensionalityConflicts(level.Where.Dimensionality);

            // Where sets from every page gather in the single query level, which is the last entry
            // once the list has been reversed back.
            queryLevel.Where.Sets.AddRange(level.Where.Sets);
            level.Where.Sets.Clear();

            return containsDynamicSet;
        }

        /// <summary>
        /// Dynamic sets are affected by all previous external filter pages. They need to behave consistently
        /// throughout the query and should maintain context from all upper levels including the query level.
        /// </summary>
        private void AddContextToDynamicSubCube(CubeLevel level, IEnumerable<SetList> upperFilterLevels) {
            // If current subcube has dynamic set, analyze previous filter pages to add context to that dynamic set.
            if(ContainsDynamicSet(level.SubCube)) {
                // Retain current filter page hierarchies.
                SetPossibleDimensionalityConflicts(level.SubCube.Dimensionality);
                
                // Move upper filter context into dynamic set wrapping subcube.
                foreach(SetList upperFilter in upperFilterLevels) {
                    CubeLevel upperLevel = SeparateSetsIntoSubCubeAndWhere(upperFilter, false);

                    level.Where.Sets.AddRange(upperLevel.Where.Sets);

                    AddPossibleDimensionalityConflicts(upperLevel.Where.Dimensionality);
                }
            }
        }

        private static bool ContainsDynamicSet(IQueryPart queryPart) {
            bool containsDynamicSet = false;
            queryPart.RecurseOnQuery(null, null,
                qp => containsDynamicSet |= IsDynamicTemplateInstance(qp), null,
                qp => containsDynamicSet, out _);
            return containsDynamicSet;
        }

        private static bool IsDynamicTemplateInstance(IQueryPart queryPart) {
            return queryPart is TypedTemplateInstance { TemplateResource.DynamicSet: true };
        }

        private void AddPossibleDimensionalityConflicts(IEnumerable<string> hierarchies) {
            // Maintain a list of possible dimensionality that may conflict with the query dimensionality.
            _possibleHierarchyConflicts.AddRange(hierarchies);
            _possibleDimensionConflicts.AddRange(cubeDef.GetDimensionUniqueNamesForHierarchies(hierarchies));
        }

        private void SetPossibleDimensionalityConflicts(IEnumerable<string> hierarchies) {
            // Initialize or Clear the possible hierarchy and dimension conflicts for the current filter page.
            _possibleHierarchyConflicts.Init(hierarchies);
            _possibleDimensionConflicts.Init(cubeDef.GetDimensionUniqueNamesForHierarchies(hierarchies));
        }

        private static void FlattenSingularCustomSets(SetList filter) {
            List<ISet> sets = filter.Sets.ToList();
            filter.Sets.Init(QueryPart.FlattenSingularCustomSets(sets));
        }

        /// <summary>
        /// Extract filter page's component sets into WHERE clause or SubCube(s).
        /// </summary>
        private CubeLevel SeparateSetsIntoSubCubeAndWhere(SetList filterLevel, bool bottomLevel) {
            CubeLevel level = new CubeLevel();
            
            // With no recorded conflicts there is nothing to split, so the whole page stays in the
            // subcube. The only call passing bottomLevel: true would also skip the split when
            // subcube filtering is enforced.
            if(!_possibleDimensionConflicts.Any() || (bottomLevel && EnforceSubCubeFiltering)) {
                level.SubCube.Sets.AddRange(filterLevel.Sets);
            } else {
                List<ISet> conflictingSets = TopLevelSetComponentFinder.Find(filterLevel)
                    .GroupByDimensionality()
                    .Where(g => g.IsSingular())
                    .Flatten()
                    .Select(component => filterLevel.GetAncestryWithSelf(component).SkipLast(1).Last())
                    .Distinct()
                    .Cast<ISet>()
                    .ToList();

                // Add non-conflicting sets first. This maintains similar ordering to before.
                // This may just be used to satisfy unit tests and replicate natural order of filter sets.
                level.SubCube.Sets.AddRange(filterLevel.Sets.Except(conflictingSets));

                // Add conflicting sets last, this is the simplest approach.
                foreach(ISet set in conflictingSets) {
                    PutFilterSetInSubCubeOrWhere(set, level);
                }
            }

            return level;
        }

        private void PutFilterSetInSubCubeOrWhere(ISet set, CubeLevel level) {
            // Measure filters are handled before the dimension checks, because measures are placed
            // by whether they are valid in a subcube rather than by dimension overlap.
            if(set.Dimensionality.Contains("[Measures]")) {
                PutMeasuresFilterIntoSubCubeOrWhere(set, level);
            } else {
                // Break up on hierarchies for now.
                if(IsFullConflict(set)) {
                    level.SubCube.Sets.Add(set);
                } else if(IsPartialConflict(set)) {
                    ExtractHierarchyMembersIntoSubCubeAndWhere(set, level);
                } else {
                    level.Where.Sets.Add(set);
                }
            }
        }

        /// <summary>
        /// Puts the measures into the where clause if able. When we have a "valid" measure we want to put measures into the subcube
        /// and not the where clause otherwise zaps will appear in the grid in the wrong places. Removing measures and putting them on
        /// the where clause is an "are you sure?" last ditch attempt to remove zaps.
        ///
        /// To properly ensure zapping works we need to know the dimensionality at each level, and when a measure can be placed at each level.
        ///
        /// To do this, we need to get the dimensionality for the level, and get the measures that are subject to the conflicts, and test
        /// those measures against the dimensionality with the MeasureMetaData class.  The current problem with this solution is that it
        /// requires operating on the final query parts - display filters.  If possible, this should be center to the engine to ensure that
        /// any consumer utilizing the engine to compose MDX does not need to replicate this logic.
        /// </summary>
        /// <param name="set"></param>
        /// <param name="level"></param>
        private void PutMeasuresFilterIntoSubCubeOrWhere(ISet set, CubeLevel level) {
            if(ShouldAddMeasuresToWhereClause(set)) {
                level.Where.Sets.Add(set);
            } else if(!ContainsMeasuresInvalidForSubCube(set)) {
                level.SubCube.Sets.Add(set);
            }
        }

        private bool ShouldAddMeasuresToWhereClause(ISet set) {
            // If measures already exist in base sets (aka the query contains measures), do not change the subcube or where order.
            //TFS#352342 Lead to subcube change stopping query from zapping.
            if(_baseHierarchyConflicts.Contains("[Measures]")) return false;

            // If the element of a filter is invalid in a subcube, move the entire filter to the where clause.
            if(ContainsMeasuresInvalidForSubCube(set)) return true;

            set = QueryPart.FlattenCustomSet(set).SingleOrDefaultIfMore();

            // TFS#460159 - Unwrapping value trees can sometimes lead to Parenthesis and other containers to be left wrapping
            // calculated members, container sets are still minimal risky moments. Example: Either, Parens, And sets.
            return set is SetComponentContainerSet && !_possibleDimensionConflicts.Contains("[Measures]");
        }

        private bool ContainsMeasuresInvalidForSubCube(IQueryPart queryPart) {

            bool containsMeasuresInvalidForSubcube = false;

            queryPart.RecurseOnQuery(qp => containsMeasuresInvalidForSubcube =
                    IfIsUtils.IfIs<Measure>(qp, m => m.IsInvalidInSubCube(cubeDef)), null, null, null,
                qp => containsMeasuresInvalidForSubcube, out _);

            return containsMeasuresInvalidForSubcube;
        }

        public bool IsFullConflict(IQueryPart set) {
            // Calculated members are compared by hierarchy and other sets by dimension. For
            // example, a set on [Date].[Month] conflicts with a recorded [Date].[Year] by
            // dimension, but not by hierarchy.
            if(IsCalculatedMember(set)) {
                // A set with no dimensionality counts as a full conflict, because an empty Except
                // is None.
                return set.Dimensionality.Except(_possibleHierarchyConflicts).None();
            }
            return GetDimensions(set).Except(_possibleDimensionConflicts).None();
        }

        private bool IsPartialConflict(IQueryPart set) {
            if(IsCalculatedMember(set)) {
                return set.Dimensionality.Intersect(_possibleHierarchyConflicts).Any();
            }
            return GetDimensions(set).Intersect(_possibleDimensionConflicts).Any();
        }

        private bool IsCalculatedMember(IQueryPart set) {
            ISet? unwrapped = (set as ISet)?.FlattenCustomSet().SingleOrDefaultIfMore();
            SetComponentContainerSet? calcSet = unwrapped as SetComponentContainerSet;

            return calcSet != null && calcSet.Member.Value.IsInvalidInSubCube(cubeDef);
        }

        private IEnumerable<string> GetDimensions(IQueryPart set) {
            return cubeDef.GetDimensionUniqueNamesForHierarchies(set.Dimensionality);
        }

        private static void ExtractHierarchyMembersIntoSubCubeAndWhere(ISet set, CubeLevel level) {
            level.SubCube.Sets.Add(set);
        }

    }
}
