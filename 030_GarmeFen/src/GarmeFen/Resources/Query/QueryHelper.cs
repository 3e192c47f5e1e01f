/*
 * Prepares filter set lists for drillthrough and sub-cube queries, validates set lists against a
 * cube, and resolves which member stands for the current time context. The drillthrough path finds
 * the formula containers to explode, snapshots and removes time context, and replaces numeric
 * formulas with set equivalents. It then resolves hierarchy conflicts between the resulting set
 * lists. The time helpers pick a current member per time hierarchy, falling back to a
 * current-date, month or year template chosen from the hierarchy's last level. Validation puts a
 * flattened set list under a Head(1) template on a columns axis and runs it as a test query,
 * retrying after a dimensionality refresh and diagnosis if the server rejects it.
 */
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Drillthrough;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarmeFen.Resources.Query
{
    public static class QueryHelper
    {
        /// <summary>
        /// Unique name of the measures dimension, used both to detect measure content and to strip
        /// it from dimensionality.
        /// </summary>
        private const string MeasuresDimension = "[Measures]";

        public static IReadOnlyList<SetList> ExpandFiltersForDrillthroughOrSubCubing(
            ICubeConnectionInfo connection,
            IEnumerable<SetList> filters,
            IEnumerable<string> possibleHierarchyConflicts,
            bool explodeAll = false,
            bool isDrillThrough = false)
        {
            // Materialised once because the same filters go to both finder calls, as filters and
            // as root parts, and then to the snapshotter.
            var originalFilters = filters.ToArray();

            // Containers whose numeric functions get replaced: explodeAll is honoured here and
            // isDrillThrough is passed as the drillthrough override flag.
            var formulaContainersInFilterStackToExplode = GetTopLevelFormulaContainerGuids(
                originalFilters,
                possibleHierarchyConflicts,
                originalFilters,
                explodeAll,
                isDrillThrough);

            // Containers whose time context is snapshotted: this call passes isDrillThrough in the
            // explodeAll position and leaves the override flag at its default of false.
            var formulaContainersThatWillBeExpanded = GetTopLevelFormulaContainerGuids(
                originalFilters,
                possibleHierarchyConflicts,
                originalFilters,
                isDrillThrough);

            // Every formula container anywhere under a cell-selection filter is added to both guid
            // sets, so those filters are always snapshotted and expanded regardless of the flags.
            var axesFormulaContainers = GetCellSelectionFormulaContainers(originalFilters).ToList();

            var snapshotSetList = new TimeContextSnapshotterAndContextRemover(CubeDefinitionFactory.GetCubeDef(connection), false)
                .SnapshotAndRemove(originalFilters, formulaContainersThatWillBeExpanded.Concat(axesFormulaContainers));
            // Numeric formula replacement runs on each snapshotted set list in place, each
            // receiving the same combined guid set.
            snapshotSetList.ForEach(sl => ReplaceNumericFunctionsInSetLists(connection, sl, formulaContainersInFilterStackToExplode.Concat(axesFormulaContainers)));

            // Conflict resolution comes last, after formulas have become plain sets, and mutates
            // the returned list in place.
            new DrillThroughFilterConflictResolver(connection, new DimensionalityCalculationService()).ResolveConflicts(snapshotSetList);

            return snapshotSetList;
        }

        /// <summary>
        /// Single-filter variant with explodeAll forced true, so the same container set drives both
        /// snapshotting and replacement; Single throws unless the snapshotter yields exactly one
        /// set list.
        /// </summary>
        public static SetList TrySnapshotContextAndExpandFiltersForDrillThrough(ICubeConnectionInfo connection, SetList filter)
        {
            var formulaContainersInFilterStackToExplode = GetTopLevelFormulaContainerGuids(
                filter.ToEnumerable(),
                Array.Empty<string>(),
                new IQueryPart[] { filter },
                true);

            var snappedFilter = new TimeContextSnapshotterAndContextRemover(
                CubeDefinitionFactory.GetCubeDef(connection),
                true)
                .SnapshotAndRemove(
                    filter.ToEnumerable(),
                    formulaContainersInFilterStackToExplode)
                .Single();
            ReplaceNumericFunctionsInSetLists(connection, snappedFilter, formulaContainersInFilterStackToExplode);
            return snappedFilter;
        }

        public static List<Guid> GetTopLevelFormulaContainerGuids(
            IEnumerable<SetList> originalFilters,
            IEnumerable<string> possibleHierarchyConflicts,
            IReadOnlyCollection<IQueryPart> rootParts,
            bool explodeAll,
            bool explodeAllDrillThroughOverrides = false)
        {
            // Guids are collected into a list so callers can enumerate the result more than once.
            return TopLevelExplodableFormulaContainerFinder.Find(
                        originalFilters,
                        possibleHierarchyConflicts,
                        rootParts,
                        explodeAll,
                        explodeAllDrillThroughOverrides)
                    .Select(qp => qp.Guid)
                    .ToList();
        }

        private static IEnumerable<Guid> GetCellSelectionFormulaContainers(IEnumerable<SetList> originalFilters)
        {
            // Lazily evaluated; the caller materialises it with ToList.
            return originalFilters
                .Where(sl => sl.GetFilterPrecedenceType() == FilterPrecedenceType.CellSelection)
                .RecurseOnQueryParts(qp => qp is IFormulaContainer)
                .Select(qp => qp.Guid);
        }

        /// <summary>
        /// Builds a new replacement pipeline on each call, with the override provider and
        /// dimensionality service shared between the mapper and the replacer, then edits
        /// filterLayer in place.
        /// </summary>
        public static void ReplaceNumericFunctionsInSetLists(ICubeConnectionInfo connection, SetList filterLayer, IEnumerable<Guid> filterLayerFormulaMembersToExplode)
        {
            var overrideSetProvider = new OverrideSetProvider();
            var dimCalc = new DimensionalityCalculationService();
            var numericFunctionToAnalogueMapper = new NumericFunctionToAnalogueMapper(overrideSetProvider, dimCalc, connection);
            var formulaReplacer = new FormulaExpander(new DrillThroughFormulaValidator(CubeDefinitionFactory.GetCubeDef(connection)), numericFunctionToAnalogueMapper);
            var numericFormulaInSetListReplacer = new NumericFormulaInSetListReplacer(formulaReplacer, dimCalc, connection);
            numericFormulaInSetListReplacer.ReplaceFormulaContainersWithSetEquivalents(filterLayer, filterLayerFormulaMembersToExplode);
        }

        internal static void RemoveMeasureDimensionalityPreTraverseProcess(IQueryPart queryPart)
        {
            // Meant as a pre-traverse callback; it changes only the part's dimensionality, not its
            // content.
            queryPart.Dimensionality.Remove(MeasuresDimension);
        }

        /// <summary>
        /// Two passes: member sets with zero members, then custom-set template instances whose
        /// default field is null or holds no sets.
        /// </summary>
        public static void RemoveEmptySetsFromSetListPreTraverseProcess(IQueryPart queryPart)
        {
            if (queryPart is SetList sl)
            {
                sl.Sets.RemoveAll(s => s is MemberSet ms && ms.Members.Count == 0);
                // The comparison with false treats a null inner set list as empty, because null !=
                // false is true; a list with one set gives None() false and the instance is kept.
                sl.Sets.RemoveAll(s => s is SetTemplateInstance sti
                                    && sti.TemplateResource.Id == SystemResources.CustomSet
                                    && ((SetList)sti.GetInstanceValue(sti.TemplateInstance.DefaultField))?.Sets.None() != false);
            }
        }

        internal static readonly Regex DrillthroughRegex = new Regex(Regex.Escape(TemplateTokens.Drillthrough) + @"\((@\w*)?\)",
                                                           RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        public static void CleanDrillThroughFilter(SetList filter, ICubeConnectionInfo connectionInfo)
        {
            // Looks for non-boolean formula members, calculated member instances, parts carrying
            // measures dimensionality, or reference parts, with MdxQuery.IsBoolean given as the
            // last recursion callback.
            var recursionHaltFound = filter.RecurseOnQuery(qp => (qp is FormulaMember && !MdxQuery.IsBoolean(qp)) || qp is PelvazoCalculatedMemberInstance || qp.Dimensionality.Contains(MeasuresDimension) || qp is ReferenceQueryPart,
                                                           null, null, null, MdxQuery.IsBoolean).Any();

            if (recursionHaltFound)
            {
                // Collapsing inlines referenced content into the filter itself before guids are
                // renewed, so the measure removal below sees the inlined parts.
                QueryPartReferenceCollapser.CollapseReferenceQueryPartsWithoutCloning(new[] { filter }, new[] { filter });
                QueryPart.UpdateGuids(new IQueryPart[] { filter });
            }

            // Measure objects are removed, with the second predicate limiting the operation to
            // parts whose dimensionality lacks measures.
            MdxQuery.SafeRemove(filter, QueryPart.IsMeasureObject, qp => !qp.Dimensionality.Contains(MeasuresDimension));

            // Dimensionality is recalculated after removal, then sets left empty by the removal
            // are pruned with the pre-traverse callback.
            MdxQuery.CalculateDimensionality(filter, connectionInfo, new SetListQuery(filter, connectionInfo.Key(), true));
            filter.RecurseOnQuery(null, null, RemoveEmptySetsFromSetListPreTraverseProcess, null, MdxQuery.IsBoolean);
        }

        /// <summary>
        /// Works on a clone of the axis, so the query's own axis is left unchanged. If the index is
        /// out of range, e.g. oppositeAxis 1 with one axis, it returns an empty custom set named
        /// ((AxisEnum)1).ToString().
        /// </summary>
        public static SetTemplateInstance BuildAxisSnapshot(AnalysisQuery analysisQuery, int oppositeAxis, bool includeMeasureSets, bool excludeSummaryTemplates, params Guid[] excludedReferenceTemplates)
        {
            if (analysisQuery.Axes.Count > oppositeAxis)
            {
                var axisLeafClone = analysisQuery.Axes[oppositeAxis].Clone();
                QueryPartReferenceCollapser.CollapseAndCloneReferenceQueryParts(analysisQuery.QueryParts.ToList(), axisLeafClone.ToEnumerable().ToList());

                // Axis-null filters and the summary axis-count template are always removed; other
                // summary templates only when excludeSummaryTemplates is set.
                RemoveAxisNullFromISets(axisLeafClone);
                axisLeafClone.TemplateInstances.RemoveAll(ti => ti.IsSystemTemplate(SystemResources.SummaryAxisCount));

                if (excludeSummaryTemplates)
                    axisLeafClone.TemplateInstances.RemoveAll(QueryPart.IsSummaryTemplate);
                // Without measure sets, a set is dropped only when its dimensionality resolves to
                // the measures dimension alone; sets spanning several hierarchies stay.
                var setComponent = QueryPart.WrapInCustomSet(includeMeasureSets
                                                      ? axisLeafClone.Sets
                                                      : new SetList(axisLeafClone.Sets.Sets.Where(s => s.Dimensionality.SingleOrDefaultIfMore() != MeasuresDimension)),
                                                  axisLeafClone.Name);

                // Axis template instances are carried over except excluded resource ids and
                // expression templates that reference the opposite axis.
                setComponent.TemplateInstances.AddRange(axisLeafClone.TemplateInstances
                    .Where(ti => !excludedReferenceTemplates.Contains(ti.TemplateResource.Id) &&
                                 !((object)ti.TemplateResource).IfIs<ExpressionTemplate>(et => et.ReferencesOppositeAxis)));

                return setComponent;
            }
            return QueryPart.WrapInCustomSet(new SetList(), new LocalizableString(((AxisEnum)oppositeAxis).ToString()));
        }

        public static void RemoveAxisNullFromISets(Axis axis)
        {
            // Strips axis-null filter templates from nested sets but not from the axis itself or
            // set template instances, with NumericTemplateInstance given as the last recursion
            // callback.
            axis.RecurseOnQuery(null, null, qp =>
            {
                if (!(qp is Axis) && qp is ISet set2 && !(set2 is SetTemplateInstance))
                    set2.TemplateInstances.RemoveAll(ti => ti.TemplateResource.Id == SystemResources.AxisNullFilter);
            }, null, qp => qp is NumericTemplateInstance);
        }

        /// <summary>
        /// Keyed by the cube's default time hierarchy; the value is a current-period template, or a
        /// bare Hierarchy when suppressCurrentDate is set.
        /// </summary>
        private static KeyValuePair<string, IMember> DefaultTimeHierarchyCurrentMember(ICubeDefinition cubeDef, bool suppressCurrentDate)
        {
            var defaultTimeHierarchyRaw = cubeDef.DefaultTimeHierarchy;
            var defaultTimeHierarchyCurrentMember = !suppressCurrentDate
                ? GetDefaultTimeMember(cubeDef, defaultTimeHierarchyRaw)
                : new Hierarchy(defaultTimeHierarchyRaw) as IMember;

            return new KeyValuePair<string, IMember>(defaultTimeHierarchyRaw, defaultTimeHierarchyCurrentMember);
        }

        private static IMember GetDefaultTimeMember(ICubeDefinition cubeDef, string timeHierarchyUniqueName)
        {
            // Only the last level's type is used: Years gives CurrentYear, Months gives
            // CurrentMonth, and Days, null or any other type gives CurrentDate. A Year > Quarter >
            // Month hierarchy yields CurrentMonth; Last throws if the hierarchy has no levels.
            var lastLevel = cubeDef.GetLevels(timeHierarchyUniqueName).Last().TimeAttributeType;
            var resourceId = lastLevel == null ? SystemResources.CurrentDate :
                             lastLevel == TimeAttributeType.Years ? SystemResources.CurrentYear :
                             lastLevel == TimeAttributeType.Days ? SystemResources.CurrentDate :
                             lastLevel.Value == TimeAttributeType.Months ? SystemResources.CurrentMonth :
                             SystemResources.CurrentDate;

            var defaultTimeHierarchyCurrentMember = (MemberTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(resourceId);
            // The template is bound to the hierarchy through its default field and given that
            // hierarchy as its dimensionality.
            defaultTimeHierarchyCurrentMember.SetInstanceValue(defaultTimeHierarchyCurrentMember.TemplateInstance.DefaultField, new Hierarchy(timeHierarchyUniqueName));
            defaultTimeHierarchyCurrentMember.Dimensionality.Add(timeHierarchyUniqueName);
            return defaultTimeHierarchyCurrentMember;
        }

        public static IDictionary<string, IMember> GetValidTimeHierarchyCurrentMembers(ICubeDefinition cubeDef, IDictionary<string, IMember> currentMembers,
          IQueryPart currentTypedTemplateInstance, bool defaultIfNone, bool suppressCurrentDate)
        {
            if (currentTypedTemplateInstance != null)
            {
                // Drops entries that are the current template instance or contain a part with its
                // guid, so a time function is not resolved against itself.
                currentMembers = currentMembers.Where(kv => kv.Value != currentTypedTemplateInstance && !kv.Value.RecurseOnQuery(qp => qp.Guid == currentTypedTemplateInstance.Guid, null, null, null, null).Any())
                                               .ToDictionary();
            }

            // The default time hierarchy is used only when no members remain, the caller asks for
            // a default, and the NoDefaultTimeHierarchy switch is off.
            if (currentMembers.None() && defaultIfNone && !CoreSwitch.NoDefaultTimeHierarchy.Enabled)
            {
                currentMembers = DefaultTimeHierarchyCurrentMember(cubeDef, suppressCurrentDate).ToEnumerable().ToDictionary();
            }

            return currentMembers;
        }

        public static bool HasCurrentMemberApplied(this IQueryPart queryPart)
        {
            // Parts that cannot carry template instances never count as having a current member.
            if (!(queryPart is ITemplateAugmentable templateAugmentableQueryPart))
                return false;
            return templateAugmentableQueryPart.TemplateInstances.Any(ti => ti.IsSystemTemplate(SystemResources.CurrentMember));
        }

        public static IMember GetCurrentTimeMemberQueryPart(ICubeDefinition cubeDef, IMember member, IDictionary<string, IMember> timeHierarchyCurrentMembers, Func<IMember, bool> matchingTimeContextProvided)
        {
            // Only bare hierarchies without a CurrentMember template are replaced; any other
            // member is returned unchanged.
            if (member is Hierarchy hierarchy && !member.HasCurrentMemberApplied())
            {
                if (matchingTimeContextProvided != null && matchingTimeContextProvided(member))
                {
                    // Cloned so the caller's hierarchy is untouched; all its templates are
                    // replaced by a single CurrentMember template.
                    hierarchy = hierarchy.Clone();
                    hierarchy.TemplateInstances.Clear();
                    hierarchy.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CurrentMember));
                    return hierarchy;
                }

                // Otherwise the hierarchy's first dimensionality entry selects a supplied current
                // member, and failing that a default is built from the hierarchy's last level.
                if (timeHierarchyCurrentMembers.ContainsKey(hierarchy.Dimensionality.First()))
                {
                    return timeHierarchyCurrentMembers[hierarchy.Dimensionality.First()];
                }
                return GetDefaultTimeMember(cubeDef, hierarchy.UniqueName);
            }
            return member;
        }

        public static IMember GetDefaultedCurrentTimeMemberQueryPart(TypedTemplateInstance typedTemplateInstance, IDictionary<string, IMember> timeHierarchyCurrentMembers, string providedHierarchy)
        {
            // A provided hierarchy wins and gets a CurrentMember template. With
            // NoDefaultTimeHierarchy on, the fallback throws a diagnosis exception unless exactly
            // one time member is supplied; with it off, the first supplied member is used and the
            // fallback throws when there are none.
            var defaultTimeMember = providedHierarchy != null ? new Hierarchy(providedHierarchy) { TemplateInstances = { TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CurrentMember) } } as IMember :
                CoreSwitch.NoDefaultTimeHierarchy.Enabled ? timeHierarchyCurrentMembers.Values.SingleOrDefaultIfMore().WithDefaultArg(() =>
                {
                    QueryPartDiagnosisException exception = new QueryPartDiagnosisException(typedTemplateInstance.Guid, "Relative time function without singular time context hierarchy", 
                                                                                             QueryText.Error_ATimeHierarchyIsRequired, Pelvazo.Query.QueryText.Error_Query);
                    exception.ErrorCode = OlapErrorCode.UnclassifiedCellError;
                    throw exception;
                }) :
                timeHierarchyCurrentMembers.Values.FirstOrDefault().WithDefaultArg(() =>
                {
                    var errorMessage = "Relative time without any time context";
                    QueryPartDiagnosisException exception = new QueryPartDiagnosisException(typedTemplateInstance.Guid, errorMessage, QueryText.Error_ATimeHierarchyIsRequired, Pelvazo.Query.QueryText.Error_Query);
                    exception.ErrorCode = OlapErrorCode.UnclassifiedCellError;
                    throw exception;
                });
            return defaultTimeMember;
        }

        public static void ValidateSetList(SetList setList, ICubeConnectionInfo connection)
        {
            // A null connection is rejected before any query is built.
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            var analysisQuery = new AnalysisQuery();
            analysisQuery.Axes.Add(new Axis(AxisEnum.Columns));
            //This is needed to strip out any ISet references that are outside of the set list as it cannot be validated with the Head
            var flattenedSetList = new SetList(setList.Sets.SelectMany(UnwrapSubCubeFilters));

            // Added without validation, since validating is what the test query below does.
            QueryPartBuilder.AddToSetListWithoutValidation(analysisQuery.ColumnsAxis.Sets, WrapInHeadTemplate(flattenedSetList));

            // The cube name is bracketed for MDX, e.g. Sales becomes [Sales].
            var cubeName = "[" + connection.CubeName + "]";
            var adomdDataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(connection);
            string query;
            try
            {
                query = analysisQuery.GetMdxCommandText(cubeName, connection);
                adomdDataManager.ExecuteTest(query);
            }
            catch (Microsoft.AnalysisServices.AdomdClient.AdomdErrorResponseException)
            {
                // On a server or OLAP error, the query is refreshed, diagnosed and re-executed; an
                // error from that retry propagates to the caller.
                HandleValidationError(connection, analysisQuery, cubeName, adomdDataManager);
            }
            catch (OlapException)
            {
                HandleValidationError(connection, analysisQuery, cubeName, adomdDataManager);
            }
        }

        public static IEnumerable<ISet> UnwrapSubCubeFilters(ISet set)
        {
            // Only one level is unwrapped: a sub-cube filter yields the sets of its @Set list, and
            // any other set yields itself.
            if (set.IsSystemTemplate(SystemResources.SubCubeFilter))
            {
                var innerSetList = ((SetTemplateInstance)set).GetInstanceValue("@Set");
                return ((SetList)innerSetList).Sets;
            }
            return set.ToEnumerable();
        }

        private static SetTemplateInstance WrapInHeadTemplate(IQueryPart setList)
        {
            var headLimitedSetList = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Head);
            // A count of 1 limits the test query to a single tuple while still checking the whole
            // set expression.
            headLimitedSetList.SetInstanceValue("@Count", 1);
            headLimitedSetList.SetInstanceValue("@Set", setList);
            // The wrapper takes the inner list's dimensionality so the axis has it without a
            // recalculation.
            headLimitedSetList.Dimensionality.AddRange(setList.Dimensionality);
            return headLimitedSetList;
        }

        private static void HandleValidationError(ICubeConnectionInfo connection, AnalysisQuery analysisQuery, string cubeName, IAdomdDataManager adomdDataManager)
        {
            analysisQuery.RefreshDimensionalityAndDiagnose(connection);
            var query = analysisQuery.GetMdxCommandText(cubeName, connection);
            adomdDataManager.ExecuteTest(query);
        }

        internal static bool DoNotRecurseBelowTopLevel(IQueryPart queryPart)
        {
            // Halts recursion at numeric templates, formula members, calculated member instances,
            // and set templates other than the four container templates that can hold top-level
            // members.
            return queryPart is NumericTemplateInstance || queryPart is FormulaMember || queryPart is PelvazoCalculatedMemberInstance || (queryPart is SetTemplateInstance && !queryPart.CanContainTopLevelMembers());
        }

        private static bool CanContainTopLevelMembers(this IQueryPart queryPart)
        {
            return queryPart.IsSystemTemplate(SystemResources.CustomSet)
                || queryPart.IsSystemTemplate(SystemResources.SubCubeFilter)
                || queryPart.IsSystemTemplate(SystemResources.SlicerSelectionV1)
                || queryPart.IsSystemTemplate(SystemResources.SlicerSelectionV2);
        }

        public static void MarkExternalQueryPartsForDimensionalityRefresh(IEnumerable<IQueryPart> queryParts, bool reloadReferences = false)
        {
            // The same predicate selects parts and is passed as the last recursion callback. Each
            // selected part gets its dimensionality cleared and percolation flag reset so the next
            // calculation recomputes it, optionally after reloading its resource references.
            queryParts.RecurseOnQueryParts(DimensionalityHasExternalDependency, null, null, null, DimensionalityHasExternalDependency)
                      .ForEach(qp =>
                      {
                          if (reloadReferences && qp is IResourceReferenceQueryPart rrqp)
                              rrqp.ResourceReferences.ForEach(r => r.RefreshFromPersistence());
                          qp.Dimensionality.Clear();
                          qp.DimensionalityPercolated = false;
                      });
        }

        private static bool DimensionalityHasExternalDependency(IQueryPart qp)
        {
            // Named sets and calculated members depend on definitions held outside the query, so
            // their dimensionality can go stale.
            return qp is PelvazoNamedSetInstance || qp is PelvazoCalculatedMemberInstance || qp is NamedSet;
        }

        public static bool IsValidForSubtotals(ICubeDefinition cubeDef, Axis axis)
        {
            // Hierarchies unknown to the cube are ignored. The result is false when a dimension
            // contributes more than one hierarchy and at least one came from the query; e.g. two
            // hierarchies of one dimension, one query-defined, fail.
            return axis.Dimensionality.Select(uniqueName => cubeDef.GetHierarchy(uniqueName))
                                      .NotNull()
                                      .GroupBy(pelvazoHierarchy => pelvazoHierarchy.DimensionUniqueName)
                                      .None(group => group.CountExceeds(1) && group.Any(hierarchy => hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.Query));
        }

        public static IPelvazoMember GetPelvazoMember(this string uniqueName, ICubeDefinition cubeDef, IMdxQuery query)
        {
            // Names that are not Pelvazo member names are looked up in the cube definition; the
            // rest are converted through the query.
            return !QueryPart.IsPelvazoMemberUniqueName(uniqueName)
                       ? cubeDef.GetMember(uniqueName)
                       : QueryMember.ConvertResultMemberIfPossible(uniqueName, query, cubeDef);
        }
    }
}
