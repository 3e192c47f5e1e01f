/*
 * Turns an AnalysisQuery into MDX text for a cell set by visiting its axes, filters and
 * calculations and collecting WITH declarations and SELECT clauses in the inherited DomQuery.
 * GetMdx is the main path: it stores the paging rectangle, resolves dimensionality and then
 * adjusts formula recursion flags. It then emits each axis through the Axis visitor while the rows
 * axis-null filter is applied, appends one cell calculation statement per expanded FOR set, and
 * finally adds cell properties and a default related measure. Axis generation wraps the axis set
 * in reference, summary, axis-count and paging subset templates, declaring named sets and summary
 * members as it goes. Subclasses supply the summary template wrapper, and lazily cached flags and
 * paging state live on the instance between calls.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.DebugDiagnostics;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using SetList = Pelvazo.Query.QueryParts.SetList;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Member = Pelvazo.Mdx.MdxClass.Member;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;

namespace Pelvazo.Olap.Query;

/// <summary>
/// Abstract cell set generator; it also serves as the ICalculatedMembersProvider handed to the
/// granularity adjustor factories it creates.
/// </summary>
public abstract class CellSetDomGenerator : DomGenerator, ICalculatedMembersProvider
{
    /// <summary>
    /// Built from the query in the constructor; it supplies the literal start and count values for
    /// paging subsets when ParameterizePaging is false.
    /// </summary>
    private readonly MdxParameterProvider _parameters;
    /// <summary>
    /// Created once in the constructor from the composite factory and used by GetSummaryExpression
    /// to adjust the granularity of summary-over-leaves sets.
    /// </summary>
    private readonly ISummarySetGranularityAdjustor _summarySetGranularityAdjustor;
    /// <summary>
    /// Shared with the granularity adjustor factories and the subtotal optimizer, and used directly
    /// to detect attribute conflicts with the opposite axis.
    /// </summary>
    private readonly IAttributeChainHelper _attributeChainHelper;

    /// <summary>
    /// Property names given to PropertyListDomGenerator in GetMdx, which builds the cell properties
    /// clause from the query's CellProperties.
    /// </summary>
    public static readonly IEnumerable<string> FormattingProperties = new[]
    {
        "back_color",
        "fore_color",
        "font_flags",
        "font_name",
        "font_size",
        "fore_color",
        "format_string",
        "language"
    };

    /// <summary>
    /// Built in the constructor and attached to every axis in the SELECT clause, so each axis
    /// requests the same member properties.
    /// </summary>
    protected readonly DimensionPropertyList DimensionProperties;
    /// <summary>
    /// When true, GetMdx skips DefaultRelatedMeasure; GetCellSetDimensionsMdx never reads it.
    /// </summary>
    private readonly bool _isDimensionalityTest;

    /// <summary>
    /// Pass number value to begin at.
    /// </summary>
    private const int StartingPassNumber = 10000;

    /// <summary>
    /// Null until QueryContainsCalculatedMembers first computes it; after that the cached value is
    /// returned for the life of the instance.
    /// </summary>
    private bool? _calculatedMembersInQuery;

    /// <summary>
    /// Called anew each time WrapAxisInSummaryTemplates runs, so each axis wrap gets its own
    /// wrapper.
    /// </summary>
    protected abstract AxisSummaryTemplateWrapper CreateAxisSummaryTemplateWrapper();

    /// <summary>
    /// Starts as None; GetMdx overwrites it on every call and GetAxisSubsetFunctions reads it while
    /// each axis is generated.
    /// </summary>
    protected IPagingRectangle PagingRectangle { get; set; }

    /// <summary>
    /// When true, the paging subset's start and count become MDX parameters instead of literal
    /// numbers from the paging rectangle.
    /// </summary>
    public bool ParameterizePaging { get; set; }

    /// <summary>
    /// A direct cast, so it throws InvalidCastException if the base Query is not an AnalysisQuery.
    /// </summary>
    public AnalysisQuery AnalysisQuery => (AnalysisQuery)Query;

    /// <summary>
    /// Union removes duplicates, so a hierarchy used on both an axis and a filter appears once.
    /// </summary>
    protected internal override IEnumerable<string> QueryDimensionality =>
        AnalysisQuery.Axes.SelectMany(a => a.Dimensionality).Union(Filters.SelectMany(sl => sl.Dimensionality));

    /// <summary>
    /// External filter set lists with no sets are dropped, so every later filter step sees only
    /// non-empty lists.
    /// </summary>
    protected internal override IEnumerable<SetList> Filters =>
        ExternalFilters.Where(s => s.Sets.Any());

    /// <summary>
    /// The attribute chain helper must exist before the granularity adjustor factory is built,
    /// because the factory receives it.
    /// </summary>
    protected CellSetDomGenerator(ICubeDefinition? cubeDef, AnalysisQuery analysisQuery,
        ICubeConnectionInfo? connection, IEnumerable<string>? extraMemberProperties = null,
        bool isDimensionalityTest = false)
        : base(cubeDef, analysisQuery, connection)
    {
        // Starts without paging, so no AxisSubset template is produced until GetMdx receives a
        // real rectangle.
        PagingRectangle = Pelvazo.Olap.Query.PagingRectangle.None;
        _parameters = new MdxParameterProvider(analysisQuery);
        _attributeChainHelper = new AttributeChainHelper(CubeDef);
        var granularityAdjustorFactory = new CompositeGranularityAdjustorFactory(this, _attributeChainHelper);
        _summarySetGranularityAdjustor = granularityAdjustorFactory.Create();
        // Five fixed member properties are always requested; any extra names are appended after
        // them in the order given.
        List memberProperties = new List();
        memberProperties.AddExpression(new MdxString("MEMBER_TYPE"));
        memberProperties.AddExpression(new MdxString("HIERARCHY_UNIQUE_NAME"));
        memberProperties.AddExpression(new MdxString("PARENT_UNIQUE_NAME"));
        memberProperties.AddExpression(new MdxString("CHILDREN_CARDINALITY"));
        memberProperties.AddExpression(new MdxString("MEMBER_VALUE"));
        if (extraMemberProperties != null)
        {
            foreach (string extraMemberProperty in extraMemberProperties)
                memberProperties.AddExpression(new MdxString(extraMemberProperty));
        }
        DimensionProperties = new DimensionPropertyList(memberProperties);
        _isDimensionalityTest = isDimensionalityTest;
    }

    /// <summary>
    /// Convenience overload that generates the query without paging.
    /// </summary>
    public virtual string GetMdx(string cubeName)
    {
        return GetMdx(cubeName, Pelvazo.Olap.Query.PagingRectangle.None);
    }

    /// <summary>
    /// Only axis hierarchies count here; filter hierarchies are left out, and
    /// SubCubeFilterDimensionality passes this list on as the possible conflicts.
    /// </summary>
    public override IEnumerable<string> GetPossibleHierarchyConflicts()
    {
        return AnalysisQuery.Axes.SelectMany(a => a.Dimensionality).ToList();
    }

    /// <summary>
    /// Order matters: paging is stored first so the axis visitor sees it, diagnostics are cleared
    /// and state is checked before anything is emitted, and static set evaluation is forced just
    /// before the string is built.
    /// </summary>
    public virtual string GetMdx(string cubeName, [Pelvazo.Attributes.NotNull] IPagingRectangle pagingRectangle)
    {
        // A null rectangle is rejected; callers that want no paging pass PagingRectangle.None
        // instead.
        if (pagingRectangle == null)
        {
            throw new ArgumentNullException(nameof(pagingRectangle));
        }

        PagingRectangle = pagingRectangle;
        ClearQueryDiagnosticInfo();
        AssertStateNotCorrupt();
        ResolveDynamicDimensionality();
        // The recursion flags are only touched when at least one sign flip, calculation or
        // formatting calculation exists, since only those paths compile cell calculations.
        if (SignFlipCellCalculations(AnalysisQuery).Any() || AnalysisQuery.Calculations.Any() || AnalysisQuery.FormattingCalculations.Any())
        {
            //Set default of query members marked as in axis filter to not behave that way during signflip and conditional format calculations
            AnalysisQuery.RecurseOnQuery(qp => qp is FormulaMember)
                .Cast<FormulaMember>()
                .ForEach(fm => fm.Formula.InfiniteRecursionProtectAxisFilter = false);
            // The second pass must follow the reset, so the flag ends up true only for the formula
            // members this traversal reaches with IsAxisFilterQueryPart as its final predicate.
            AnalysisQuery.RecurseOnQuery(qp => qp is FormulaMember, null, null, null, IsAxisFilterQueryPart)
                .Cast<FormulaMember>()
                .ForEach(fm => fm.Formula.InfiniteRecursionProtectAxisFilter = true);
        }

        // Axes are generated before calculations; the true argument then includes the conditional
        // formatting calculations as well.
        GetMdx(AnalysisQuery.Axes);
        GetCalculationsMdx(AnalysisQuery, true);
        var cellProperties = new PropertyListDomGenerator(FormattingProperties).GetMdx(AnalysisQuery.CellProperties);

        // The cell property list is attached only when it has at least one entry, so an empty
        // query adds no CELL PROPERTIES clause.
        if (cellProperties.PropertyList.Any())
        {
            DomQuery.FromStatement.CellPropertyList = cellProperties;
        }

        if (!_isDimensionalityTest)
        {
            // Uses the hierarchies of all axes together with the exploded filter hierarchies,
            // sub-cube filter contents included.
            DefaultRelatedMeasure(AnalysisQuery
                .Axes
                .SelectMany(a => a.Dimensionality)
                .Union(ExplodedFilterDimensionality)
                .ToArray<string>());
        }
        ForceStaticSetEvaluation();

        return GetQueryString(cubeName);
    }

    /// <summary>
    /// Builds a query whose only selection is one calculated member per axis holding the count of
    /// that axis's set. It neither clears diagnostics nor sets PagingRectangle, so it uses whatever
    /// rectangle the last GetMdx call left.
    /// </summary>
    public virtual string GetCellSetDimensionsMdx(string cubeName)
    {
        AssertStateNotCorrupt();
        ResolveDynamicDimensionality();
        if (SignFlipCellCalculations(AnalysisQuery).Any() || AnalysisQuery.Calculations.Any() || AnalysisQuery.FormattingCalculations.Any())
        {
            //Set default of query members marked as in axis filter to not behave that way during signflip and conditional format calculations
            AnalysisQuery.RecurseOnQuery(qp => qp is FormulaMember)
                .Cast<FormulaMember>()
                .ForEach(fm => fm.Formula.InfiniteRecursionProtectAxisFilter = false);
            AnalysisQuery.RecurseOnQuery(qp => qp is FormulaMember, null, null, null, IsAxisFilterQueryPart)
                .Cast<FormulaMember>()
                .ForEach(fm => fm.Formula.InfiniteRecursionProtectAxisFilter = true);
        }
        // The rows axis-null filter is applied around the per-axis visits and removed afterwards,
        // so the query is not left carrying AxisNullFilter templates.
        ApplyAxisFilter(AnalysisQuery.Axes);
        var memberSet = new MdxSet();
        foreach (var axis in AnalysisQuery.Axes)
        {
            // Visiting the axis declares its final set and returns a reference to it, which is
            // then wrapped in a Count call.
            IMdxObject prefixExpression =
                new MdxFunction(FunctionName.Count).PrefixMember(
                    new Tuple().Member(axis.Accept<IMdxObject>(this)));
            // The member lives on the first hierarchy of all axes and is named after the axis;
            // First throws when no axis has any dimensionality.
            var declareMember = new Member()
                .Dimension(AnalysisQuery.Axes.SelectMany(a => a.Dimensionality).First())
                .Dimension(axis.Name?.DefaultCultureValue);
            // Each count member is declared with a fixed solve order of 65535.
            var properties = AddSolveOrderToProperties(new List(), 65535u);
            AddToDeclarationExpressions(ExpressionType.Member, declareMember, prefixExpression, properties);
            memberSet.MdxObject(declareMember);
        }
        RemoveAxisFilter(AnalysisQuery.Axes);
        DomQuery.Select(memberSet);
        // False leaves formatting calculations out of this count-only query.
        GetCalculationsMdx(AnalysisQuery, false);
        ForceStaticSetEvaluation();

        return GetQueryString(cubeName);
    }

    /// <summary>
    /// Matches when the other axis holds the same single hierarchy as the part itself, or when the
    /// base generator finds a match.
    /// </summary>
    internal override bool MatchingTimeContextProvided(IQueryPart queryPart)
    {
        return MatchingTimeContextProvided(queryPart, h => h == GetSafeSingleHierarchy(queryPart.Dimensionality)) != null ||
               base.MatchingTimeContextProvided(queryPart);
    }

    /// <summary>
    /// Returns the first time hierarchy on another axis, falling back to the base lookup when there
    /// is none.
    /// </summary>
    internal override string GetTimeContextHierarchyProvided(IQueryPart queryPart)
    {
        return MatchingTimeContextProvided(queryPart, CubeDef.IsTimeHierarchy) ?? base.GetTimeContextHierarchyProvided(queryPart);
    }

    /// <summary>
    /// Adds NON_EMPTY_BEHAVIOR tied to the query's measure group measures only when the property
    /// lies on an axis whose opposite axis has the axis filter applied.
    /// </summary>
    protected override List MemberPropertyMdxProperties(MemberProperty property)
    {
        var propertyList = base.MemberPropertyMdxProperties(property);
        var axis = GetQueryPartAxis(property);
        if (axis != null)
        {
            var oppositeAxis = GetOppositeAxis(axis);
            if (oppositeAxis is { IsAxisFilterApplied: true })
            {
                propertyList.AddExpression(new MdxProperty("NON_EMPTY_BEHAVIOR", QueryMeasureGroupMeasures));
            }
        }

        return propertyList;
    }

    /// <summary>
    /// Checks columns first and rows second, and looks at an axis only if the part is in the
    /// catalog filter or sits under a different axis. For example, a part on the rows axis with a
    /// time hierarchy on columns returns that hierarchy, while the rows axis itself is skipped.
    /// Returns null when nothing matches.
    /// </summary>
    private string? MatchingTimeContextProvided(IQueryPart queryPart, Func<string, bool> isMatchingHierarchy)
    {
        // The last Axis in the ancestry list is taken as the part's axis; a part outside any axis
        // gives null here.
        var queryPartAncestry = QueryPartTraversal.GetAncestry(Query, queryPart.Guid).ToList();
        var parentAxis = queryPartAncestry.LastOrDefault(qp => qp is Axis) as Axis;
        // Uses only the last external filter provider, or the null provider when there are none,
        // to test whether the part is one of the catalog's filters.
        var queryPartAppliedInCatalogFilter = QueryPart.FindQueryPart(
            (Query.ExternalFilterProviders.LastOrDefault() ?? NullFilterProvider.Instance).GetFiltersApplicableToCatalog(Connection.DatabaseName), queryPart.Guid) != null;
        string uniqueName = null!;
        if (AnalysisQuery.ColumnsAxis != null)
        {
            if (queryPartAppliedInCatalogFilter || (parentAxis != null && !parentAxis.Equals(AnalysisQuery.ColumnsAxis)))
            {
                uniqueName = AnalysisQuery.ColumnsAxis.Dimensionality.FirstOrDefault(isMatchingHierarchy);
            }
        }

        if (AnalysisQuery.RowsAxis != null)
        {
            if (queryPartAppliedInCatalogFilter || (parentAxis != null && !parentAxis.Equals(AnalysisQuery.RowsAxis)))
            {
                // The null-coalescing assignment keeps a columns match when both axes qualify.
                uniqueName ??= AnalysisQuery.RowsAxis.Dimensionality.FirstOrDefault(isMatchingHierarchy);
            }
        }

        return uniqueName;
    }

    /// <summary>
    /// True for set template instances whose template resource is a selection type, and for any
    /// formula member or calculated member instance.
    /// </summary>
    private static bool IsAxisFilterQueryPart(IQueryPart queryPart)
    {
        if (queryPart is SetTemplateInstance { TemplateInstance: { } templateInstance } && templateInstance.TemplateResource.ResourceForWrite.SelectionType)
        {
            return true;
        }

        return queryPart is Pelvazo.Query.QueryParts.FormulaMember or PelvazoCalculatedMemberInstance;
    }

    /// <summary>
    /// Calculations are handled in the order sign flips, query calculations, then formatting
    /// calculations, each cloned first so the rewriting of its FOR sets does not change the query.
    /// externalCalcCount counts source calculations and sets the pass number;
    /// internalCalculationIndex counts emitted statements and names them. For example, if the first
    /// calculation expands to three FOR sets, those become Calculation0 to Calculation2 at pass
    /// 10000, and the second calculation becomes Calculation3 at pass 10010.
    /// </summary>
    protected IMdxObject GetCalculationsMdx(AnalysisQuery analysisQuery, bool includeConditionalFormatting)
    {
        var externalCalcCount = 0;
        var internalCalculationIndex = 0;
        foreach (var calculation in SignFlipCellCalculations(analysisQuery)
                                   .Concat(analysisQuery.Calculations)
                                   .Concat(
                                       includeConditionalFormatting
                                           ? analysisQuery.FormattingCalculations
                                           : new SerializableUnknownTypeList<ICalculation>()).Select(c =>
                                               QueryPart.Clone<ICalculation>(c)))
        {
            // Marks every member template instance inside the calculation as implicitly referenced
            // before its MDX is generated.
            QueryPartTraversal.RecurseOnQuery((IQueryPart)calculation, (Predicate<IQueryPart>)null, (ProcessList)null, (PreTraverseProcessNode)null,
                (PostTraverseProcessNode)MarkMemberTemplateInstancesAsImplicitlyReferencedPreTraverse, (Predicate<IQueryPart>)null, out _);
            calculation.For.Inline = false;

            // FOR sets are split into set template instances that already carry an @Set value,
            // which are kept whole, and all other loose parts.
            var memberSetList = new SetList();
            var setList = new List<ISet>();
            foreach (var set in (IEnumerable<ISet>)calculation.For.Sets)
            if (set.IfIs((SetTemplateInstance instance) => instance.GetInstanceValue("@Set") != null))
                    setList.Add(set);
            else
                memberSetList.Sets.Add(set);
            // Loose parts are gathered into one CustomSet flagged LoosePartsSet; this also happens
            // when there are no sets at all, so the FOR list always ends with at least one set.
            if (memberSetList.Sets.Any() || setList.Count == 0)
            {
                var forListOfMembers = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CustomSet);
                forListOfMembers.SetInstanceValue("@Set", memberSetList);
                forListOfMembers.ExtendedProperties["LoosePartsSet"] = true;
                setList.Add(forListOfMembers);
            }

            calculation.For.Sets.Clear();
            calculation.For.Sets.AddRange(setList);

            // These clones are taken before the dimensionality pass below, and they are what
            // CalculationSets expands into FOR clauses.
            var originalSets = calculation.For.Sets.Select(s => (SetTemplateInstance)QueryPart.Clone<ISet>(s)).ToList();

            // The cast holds because every set kept above is a SetTemplateInstance, either one
            // that passed the @Set test or the CustomSet just created.
            foreach (var setTemplateInstance in calculation.For.Sets.Cast<SetTemplateInstance>())
            {
                // The @Set list is padded with axis sets for hierarchies it lacks, and the
                // template's dimensionality is replaced with the result.
                var dimensionality = FillInDimensionality(analysisQuery, (SetList)setTemplateInstance.GetInstanceValue(
                                                                             "@Set"));
                setTemplateInstance.Dimensionality.Clear();
                setTemplateInstance.Dimensionality.AddRange(dimensionality);
            }

            foreach (var originalSet in originalSets)
            {
                foreach (var calculationSetList in CalculationSets(originalSet))
                {
                    IMdxObject forStatement;
                    // Measures are treated as members while the FOR clause is built.
                    using (NewDomGeneratorScope(treatMeasuresAsMembers: true))
                    {
                        forStatement = SetList(calculationSetList);
                    }
                    DomQuery.AddWithExpression(GetCellCalculationStatement(calculation, forStatement, externalCalcCount,
                        internalCalculationIndex));
                    internalCalculationIndex++;
                }
            }
            externalCalcCount++;
        }
        return DomQuery;
    }

    /// <summary>
    /// Produces one FlipSign calculation per sign-flipped member, applied to that member and its
    /// descendants; the result is empty when sign flipping is switched off.
    /// </summary>
    private static ICalculation[] SignFlipCellCalculations(AnalysisQuery analysisQuery)
    {
        return SignFlippedCubeMembers(analysisQuery)
            .Select(m => SystemTemplate.FlipSign(
                QueryPart.WithReferenceTemplate(new Pelvazo.Query.QueryParts.Member(m.UniqueName,m.Hierarchy),
                    SystemResources.CalculationSetMemberAndDescendants))).ToArray<ICalculation>();
    }

    /// <summary>
    /// Only members whose source is Analysis Services are flipped.
    /// </summary>
    private static IPelvazoMember[] SignFlippedCubeMembers(AnalysisQuery analysisQuery)
    {
        if (!ResourceSwitch.SignFlipping.Enabled)
        {
            return System.Array.Empty<IPelvazoMember>();
        }

        return analysisQuery.SignFlips.Where(m => m.ObjectSource == ObjectSource.AnalysisServices).ToArray();
    }

    private IEnumerable<SetList> CalculationSets(SetTemplateInstance set)
    {
        var forSetList = (SetList)set.GetInstanceValue("@Set");
        if (!set.ExtendedProperties.ContainsKey("LoosePartsSet"))
            return new List<SetList>(1) {forSetList};
        // ExtractFirstTuple removes the tuple container from forSetList, so the per-hierarchy
        // split below never sees it.
        var tupleContainerSet = ExtractFirstTuple( forSetList);
        var flattenedSetLists = CrossMultiplyHierarchyLevelSets(CreateHierarchyLevelSets( forSetList));
        if (tupleContainerSet != null)
        {
            flattenedSetLists.ForEach(sl => sl.Sets.Insert(0, tupleContainerSet));
        }

        return flattenedSetLists;
    }

    /// <summary>
    /// Used as a post-traversal callback; it always returns false, and its only effect is setting
    /// ImplicitlyReferenced on member template instances.
    /// </summary>
    private static bool MarkMemberTemplateInstancesAsImplicitlyReferencedPreTraverse(IQueryPart queryPart,
        bool childrenPostProcessResult)
    {
        queryPart.IfIs((MemberTemplateInstance memberTemplateInstance) =>
        {
            memberTemplateInstance.ImplicitlyReferenced = true;
        });
        return false;
    }

    /// <summary>
    /// Columns are checked before rows, and the rows check sees any sets the columns step has
    /// already added.
    /// </summary>
    private static IEnumerable<string> FillInDimensionality(AnalysisQuery analysisQuery,
        SetList setList)
    {
        if (analysisQuery.ColumnsAxis != null)
        {
            FillSetListWithAxisDimensionality(setList, analysisQuery.ColumnsAxis);
        }
        if (analysisQuery.RowsAxis != null)
        {
            FillSetListWithAxisDimensionality(setList, analysisQuery.RowsAxis);
        }

        return setList.Dimensionality;
    }

    /// <summary>
    /// Appends the axis only when the set list is empty or shares no hierarchy with the axis. For
    /// example, a list on [Product] with rows on [Date] gains a CustomSet wrapping the rows sets,
    /// while rows on [Product] adds nothing. An empty axis contributes the system EmptySet instead.
    /// </summary>
    private static void FillSetListWithAxisDimensionality(SetList setList, Axis axis)
    {
        if (!setList.Sets.Any() || !axis.Sets.Dimensionality.Intersect(setList.Dimensionality).Any())
        {
            if (QueryPart.IsNullOrEmpty(axis.Sets))
            {
                setList.Sets.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.EmptySet) as SetTemplateInstance);
            }
            else
            {
                var forAxis = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CustomSet);
                forAxis.TemplateInstance.SetInstanceValue("@Set",  axis.Sets);
                forAxis.Dimensionality.AddRange(axis.Sets.Dimensionality);
                setList.Sets.Add(forAxis);
            }
        }
    }

    /// <summary>
    /// Pulls off the first set only if it is a container holding a tuple, and removes it from the
    /// list as a side effect; otherwise it returns null and leaves the list alone.
    /// </summary>
    private static SetComponentContainerSet? ExtractFirstTuple(SetList forSetList)
    {
        var container = forSetList.Sets.FirstOrDefault() as SetComponentContainerSet;
        if (container?.Member.Value is Pelvazo.Query.QueryParts.Tuple)
        {
            forSetList.Sets.Remove(container);
            return container;
        }

        return null;
    }

    /// <returns>A List indexed by hierarchy number and within each hierarchy, each member gets its own SetList</returns>
    private List<SetList> CreateHierarchyLevelSets(SetList memberSets)
    {
        // Returns one SetList per hierarchy in the dimensionality order of memberSets. Sets are
        // matched by their first hierarchy, and a hierarchy with no matching set gives an empty
        // SetList.
        var hierarchyLevelSets = new List<SetList>();

        foreach (var hierarchy in memberSets.Dimensionality)
        {
            var setsPerHierarchyLevel = new SetList();
            // Within a MemberSet, members not found in the cube (level -1) each become their own
            // set, and cube members are grouped by level number. For example, members A at level
            // 2, B at level 1 and C at level 2, plus an unknown member X, give {X}, {B} and {A,
            // C}, in that order.
            foreach (var set in memberSets.Sets.Where(set => set.Dimensionality[0] == hierarchy))
            {
                if (set is MemberSet memberSet)
                {
                    //Each member as its own set (for loose parts sets that is)
                    var sortedSetComponents = memberSet.Members.OrderBy(GetLevelNumber);

                    //Put out all sets that not specific hierarchy members first
                    var notSpecificHierarchyMemberSets = sortedSetComponents.TakeWhile(sc => GetLevelNumber(sc) == -1);
                    foreach (var setComponent in notSpecificHierarchyMemberSets)
                    {
                        var thisSet = new MemberSet(setComponent);
                        setsPerHierarchyLevel.Sets.Add(thisSet);
                    }

                    //For each member, put out one set
                    var specificHierarchyMemberSets = sortedSetComponents.SkipWhile(sc => GetLevelNumber(sc) == -1);
                    // The stable OrderBy keeps each level's members contiguous, so each loop pass
                    // takes one level's run and skips past it.
                    while (specificHierarchyMemberSets.Any())
                    {
                        var currentLevel = GetLevelNumber(specificHierarchyMemberSets.First());
                        var thisSet = new MemberSet(specificHierarchyMemberSets.TakeWhile(sc => GetLevelNumber(sc) == currentLevel));
                        setsPerHierarchyLevel.Sets.Add(thisSet);
                        specificHierarchyMemberSets = specificHierarchyMemberSets.SkipWhile(sc => GetLevelNumber(sc) == currentLevel);
                    }
                }
                else
                {
                    //Not a MemberSet object (like NamedSet or FunctionSet)
                    setsPerHierarchyLevel.Sets.Add(set);
                }
            }
            hierarchyLevelSets.Add(setsPerHierarchyLevel);
        }

        return hierarchyLevelSets;
    }

    /// <summary>
    /// Creates a list of SetList objects comprising every potential combination of provided hierarchy sets.
    /// </summary>
    /// <param name="allHierarchyMemberSets">List of setlists </param>
    private static List<SetList> CrossMultiplyHierarchyLevelSets(List<SetList> allHierarchyMemberSets)
    {
        var crossMultiplySets = new List<SetList>();

        var allHierarchyMemberSetsSetIndexes = new List<int>();
        for (var i = 0; i < allHierarchyMemberSets.Count; i++)
            allHierarchyMemberSetsSetIndexes.Add(0);
        int memberCountIndex;
        do
        {
            var crossMultipliedSet = new SetList();
            for (var i = 0; i < allHierarchyMemberSets.Count; i++)
                crossMultipliedSet.Sets.Add(allHierarchyMemberSets[i].Sets[allHierarchyMemberSetsSetIndexes[i]]);
            crossMultiplySets.Add(crossMultipliedSet);

            memberCountIndex = allHierarchyMemberSetsSetIndexes.Count - 1;
            //rollover handling code
            while (memberCountIndex >= 0 && ++allHierarchyMemberSetsSetIndexes[memberCountIndex] >= allHierarchyMemberSets[memberCountIndex].Sets.Count)
            {
                allHierarchyMemberSetsSetIndexes[memberCountIndex] = 0;
                memberCountIndex--;
            }
        }
        while (memberCountIndex >= 0);

        return crossMultiplySets;
    }

    /// <summary>
    /// Returns the cube's level number for a member it can resolve, and -1 for non-members or
    /// members missing from the cube.
    /// </summary>
    private int GetLevelNumber(ISetComponent setComponent)
    {
        if (setComponent is Pelvazo.Query.QueryParts.Member member)
        {
            var cubeMember = CubeDef.GetMember(member.UniqueName);
            if (cubeMember != null)
            {
                return cubeMember.LNum;
            }
        }

        return -1;
    }

    /// <summary>
    /// Builds one CELL CALCULATION clause named from mdxCalculationIndex; queryCalculationIndex
    /// sets the default pass number.
    /// </summary>
    private SelectCellCalculationStatement GetCellCalculationStatement(ICalculation calculation,
                                  IMdxObject forStatement,
                                  int queryCalculationIndex,
                                  int mdxCalculationIndex)
    {
        // For template-based calculations the template's expression MDX is generated first; its
        // return value is not used here.
        var calcTemplateInstance = calculation as CalculationTemplateInstance;
        if (calcTemplateInstance != null)
        {
            GetExpressionTemplateMdx(calcTemplateInstance, null, null);
        }

        IMdxObject? asFunction;
        // The AS expression comes from an explicit As part if present, otherwise from the
        // template's AsExpression compiled with recursion protection, and otherwise defaults to
        // NULL on [Measures].
        if (calculation.As != null)
        {
            using (NewDomGeneratorScope(treatMeasuresAsMembers: true, usePropertyInsteadOfFunctionIfScalar: true))
            {
                asFunction = GetMdx(calculation.As);
            }
        }
        else
        {
            if (calcTemplateInstance != null && calcTemplateInstance.AsExpression.IsNotEmpty())
            {
                asFunction = CompileAndInfiniteRecursionProtect(calcTemplateInstance.AsExpression);
            }
            else
            {
                //Default value (null)
                asFunction = new MdxFunction(FunctionName.Null).PrefixMember(
                    new Tuple().Member(new Member().Dimension("[Measures]")));
            }
        }

        var calcStatement = new CellCalculationBodyClause(
            new MemberElement("Calculation" + mdxCalculationIndex.ToString(GarmeFen.Core.Cultures.CurrentCultures.Formatting)), new QuotedExpression("'", forStatement),
            new QuotedExpression("'", asFunction), new List());

        // An explicit Condition part takes precedence over the template's ConditionExpression, and
        // with neither no condition property is added.
        if (calculation.Condition != null)
        {
            using (NewDomGeneratorScope(usePropertyInsteadOfFunctionIfScalar: true, treatMeasuresAsMembers: true))
            {
                ((List)calcStatement.PropertyList).AddExpression(
                    new MdxProperty("condition", GetMdx(calculation.Condition)));
            }
        }
        else if (calcTemplateInstance != null)
        {
            if (calcTemplateInstance.ConditionExpression.IsNotEmpty())
            {
                IMdxObject conditionExpression = CompileAndInfiniteRecursionProtect(calcTemplateInstance.ConditionExpression);
                ((List)calcStatement.PropertyList).AddExpression(new MdxProperty("condition", conditionExpression));
            }
        }

        //See if a property has been added by an expression template
        foreach (var keyValuePair in calculation.Properties)
        {
            // Properties with null values are skipped; the rest are quoted when the template
            // declares a matching field flagged QuotedProperty.
            if (keyValuePair.Value is null)
            {
                continue;
            }
            bool quotedProperty = calcTemplateInstance!.Fields.Any(f =>
                  f.Value.PropertyName == keyValuePair.Key && f.Value.QuotedProperty);
            var propertyMdx = GetPropertyMdx(calcTemplateInstance, keyValuePair, quotedProperty);
            ((List)calcStatement.PropertyList).AddExpression(new MdxProperty(keyValuePair.Key, propertyMdx));
        }

        // A pass number is added only if no property is named Calculation_Pass_Number, compared
        // case-insensitively. The value is 10000 plus ten times the calculation index, so index 0
        // gives 10000 and index 3 gives 10030.
        if (calculation.Properties.None(kv =>kv.Key.Equals("Calculation_Pass_Number",StringComparison.OrdinalIgnoreCase)))
        {
            //We need sequential passes for correct free space calculations to work; with this change every pass is 
            //sequential to the others in this statement.  It's not clear to me that this could not just be a single pass 
            //for each calculation, but for some reason that didn't work in all cases.
            IMdxObject passNumberValue =
                new MdxString((StartingPassNumber + queryCalculationIndex * 10).ToPlainString());
            ((List)calcStatement.PropertyList).AddExpression(new MdxProperty("Calculation_Pass_Number", passNumberValue));
        }

        return new SelectCellCalculationStatement(calcStatement);
    }

    /// <summary>
    /// Parses the expression and wraps it as CalculationPassValue(expression, -1, Relative), unless
    /// its outermost node is already a CalculationPassValue call, in which case it is returned as
    /// parsed.
    /// </summary>
    private static IMdxObject CompileAndInfiniteRecursionProtect(string expressionString)
    {
        IMdxObject expression = LoggingMdxParser.Compile(expressionString);
        if (expression is not MdxFunction { FunctionName: nameof(FunctionName.CalculationPassValue) })
        {
            expression = new MdxFunction(FunctionName.CalculationPassValue).Parameter(expression)
                .Parameter(new Number("-1")).Parameter(new MdxString("Relative"));
        }

        return expression;
    }

    /// <summary>
    /// Query parts are visited directly, inside a scope for that part when the key is a template
    /// field and the part is a cube concept. Formulas go through GetMdx. Other values are parsed as
    /// MDX text, and quoted ones are first wrapped in double quotes with inner quotes doubled, so
    /// He said "hi" becomes "He said ""hi""".
    /// </summary>
    private IMdxObject GetPropertyMdx(TypedTemplateInstance typedTemplateInstance, KeyValuePair<string, object> keyValuePair, bool quotedProperty)
    {
        IMdxObject result;

        if (keyValuePair.Value is IQueryPart queryPart)
        {
            if (typedTemplateInstance.Fields.ContainsKey(keyValuePair.Key) &&
                ((IQueryPart)keyValuePair.Value).IsCubeConcept)
            {
                using (NewDomGeneratorScope(queryPartForScope: queryPart))
                {
                    result = ((IQueryPart)keyValuePair.Value).Accept(this);
                }
            }
            else
            {
                result = ((IQueryPart)keyValuePair.Value).Accept(this);
            }
        }
        else if (keyValuePair.Value is Formula)
        {
            result = GetMdx((Formula)keyValuePair.Value);
        }
        else if (quotedProperty)
        {
            result = LoggingMdxParser.Compile("\"" + keyValuePair.Value.ToString().EscapeByDoubling("\"") + "\"");
        }
        else
        {
            result = LoggingMdxParser.Compile(keyValuePair.Value.ToString());
        }

        return result;
    }

    /// <summary>
    /// Adds the time hierarchies on the axes to those the base generator reports.
    /// </summary>
    protected override IEnumerable<string> GetTimeHierarchiesInQuery()
    {
        return base.GetTimeHierarchiesInQuery().Concat(QueryPart.Dimensionality(AnalysisQuery.Axes).Where(CubeDef.IsTimeHierarchy));
    }

    /// <summary>
    /// Declares the finished axis as a named set built from the axis name, the final marker and
    /// AxisGuid, and returns a member reference to it, which the SELECT uses.
    /// </summary>
    public override IMdxObject Axis(Axis axis)
    {
        axis.Sets.Inline = false;
        // Any axis that is not the columns axis is generated with the Rows axis enum.
        var isRows = axis.Equals(AnalysisQuery.ColumnsAxis) ? AxisEnum.Columns : AxisEnum.Rows;
        // Exists primitives are used only when DetermineWhetherToApplyExistsPrimitives allows them
        // for this axis.
        using (NewDomGeneratorScope(
                   applyExistsPrimitives: DetermineWhetherToApplyExistsPrimitives(axis),
                   axisEnum: isRows))
        {
            IMdxObject axisMdx;
            // Special case: the axis is a single tuple container that includes the
            // header-formatting formula member.
            if (axis.Sets.Sets.Count == 1 && axis.Sets.Sets[0] is SetComponentContainerSet containerSet &&
                containerSet.Member.Value is Pelvazo.Query.QueryParts.Tuple tuple && tuple.Members.FirstOrDefault(m =>
                    m is FormulaMember formulaMember &&
                    formulaMember.InternalFormulaMarker == GarmeFen.Resources.CellSets.CellSetEvaluator.HeaderFormattingMarker) is { } conditionalFormattingFormula)
            {
                //Ensure tuples get an crossjoin-able set added
                try
                {
                    // A whole-hierarchy set on the formula's hierarchy is appended for this
                    // generation only; the finally block removes it at index 1, so the axis is
                    // restored even if generation throws.
                    axis.Sets.Sets.Add(new SetComponentContainerSet(
                        new Hierarchy(conditionalFormattingFormula.Dimensionality[0])));
                    axisMdx = SetList(axis.Sets);
                }
                finally
                {
                    axis.Sets.Sets.RemoveAt(1);
                }
            }
            else
            {
                axisMdx = SetList(axis.Sets);
            }
            // Materialised once so the same paging subset instances are used when wrapping.
            var axisSubsetFunctions = GetAxisSubsetFunctions(axis).ToList();
            axisMdx = WrapAxisInReferenceTemplates(axisMdx, axis, axisSubsetFunctions);
            var declareMember =
                new Member().Dimension(AxisFinalName(axis), ToBracketedString(AxisGuid));
            AddToDeclarationExpressions(ExpressionType.Set, declareMember, axisMdx);
            return declareMember;
        }
    }

    private static string AxisFinalName(Axis axis)
    {
        return axis.Sets.Name.DefaultCultureValue + AxisFinalMarker;
    }

    /// <summary>
    /// Builds the same name as AxisFinalName, fully bracketed with the axis guid, so other code can
    /// refer to the declared final axis set.
    /// </summary>
    internal static string AxisFinalUniqueName(Axis axis)
    {
        return "[" + axis.Sets.Name.DefaultCultureValue + AxisFinalMarker + ":" + ToBracketedString(AxisGuid) + "]";
    }

    /// <summary>
    /// Collects the non-measure sets under the axis that are not containers or template instances
    /// and do not already carry an AxisNullFilter. Numeric templates, drill-down member templates
    /// and referenced parts are given to the traversal as its final predicate.
    /// </summary>
    private void ApplyAxisNullToISets(Axis axis)
    {
        var isets =
            QueryPartTraversal
                .RecurseOnQuery(axis,
                    qp => qp.IfIs((ISet set) => !(qp is Axis) && !set.Dimensionality.Contains("[Measures]") && !(set is SetComponentContainerSet) && !(set is SetTemplateInstance) &&
                        set.TemplateInstances.None(ti => ti.TemplateResource.Id == SystemResources.AxisNullFilter)),
                    null, null, null,
                    qp => qp is NumericTemplateInstance ||
                          qp.IfIs((TypedTemplateInstance tti) => tti.TemplateResource.Id == SystemResources.DrillDownMember) ||
                          IsReferencedQueryPart(qp),
                    out _)
                .Cast<ISet>()
                .ToArray();
        // The filter is added only when more than one such set is found; with one or none the axis
        // is left as it is.
        if (isets.Length > 1)
        {
            foreach (var set in isets)
            {
                set.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisNullFilter));
            }
        }
    }

    /// <summary>
    /// Yields nothing when there is no paging; otherwise it yields one AxisSubset template, with
    /// column start and count for the columns axis and row values for any other axis.
    /// </summary>
    protected IEnumerable<SetTemplateInstance> GetAxisSubsetFunctions(Axis axis)
    {
        if (!PagingRectangle.IsNone)
        {
            var axisSubsetTemplate =
                (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisSubset);

            if (axis.Equals(AnalysisQuery.ColumnsAxis))
            {
                axisSubsetTemplate.SetInstanceValue(
                    "@Start",
                    ParameterizePaging ? MdxParameter.ColumnStart : QueryPart.ToQueryPart(_parameters.GetColumnStart(PagingRectangle)));
                axisSubsetTemplate.SetInstanceValue(
                    "@Count",
                    ParameterizePaging ? MdxParameter.ColumnCount : QueryPart.ToQueryPart(_parameters.GetColumnCount(PagingRectangle)));
            }
            else
            {
                axisSubsetTemplate.SetInstanceValue(
                    "@Start",
                    ParameterizePaging ? MdxParameter.RowStart : QueryPart.ToQueryPart(_parameters.GetRowStart(PagingRectangle)));
                axisSubsetTemplate.SetInstanceValue(
                    "@Count",
                    ParameterizePaging ? MdxParameter.RowCount : QueryPart.ToQueryPart(_parameters.GetRowCount(PagingRectangle)));
            }

            yield return axisSubsetTemplate;
        }
    }

    /// <summary>
    /// Exists primitives need the axis filter, exactly one measure group, no calculated members in
    /// axes or filters, and no query calculations.
    /// </summary>
    private bool DetermineWhetherToApplyExistsPrimitives(Axis axis)
    {
        return axis.IsAxisFilterApplied && MeasureGroupNames.IsSingular()
             && !QueryContainsCalculatedMembers && AnalysisQuery.Calculations.None();
    }

    /// <summary>
    /// Computed from the axes and filters on first read and then cached in
    /// _calculatedMembersInQuery.
    /// </summary>
    private bool QueryContainsCalculatedMembers
    {
        get
        {
            if (!_calculatedMembersInQuery.HasValue)
            {
                _calculatedMembersInQuery = AnalysisQuery.Axes.Concat(Filters.Cast<IQueryPart>())
                    .SelectMany(GetCalculatedMembers).Any();
            }

            return _calculatedMembersInQuery.Value;
        }
    }

    /// <summary>
    /// Formula members are dropped when the first entry of their ancestry is a set template
    /// instance; all other calculated members found are kept.
    /// </summary>
    public IEnumerable<IQueryPart> GetCalculatedMembers(IQueryPart qp)
    {
        return GetInnerCalculatedMembers(qp).Where(cm =>
            !(cm is FormulaMember) || !(QueryPartTraversal.GetAncestry(qp, cm).FirstOrDefault() is SetTemplateInstance));
    }

    /// <summary>
    /// Gets the inner calculated members.
    /// </summary>
    /// <param name="qp">The qp.</param>
    private IEnumerable<IQueryPart> GetInnerCalculatedMembers(IQueryPart qp)
    {
        // Gathers parts invalid in a sub-cube, with boolean and order-by formula members given as
        // the traversal's final predicate.
        return  QueryPartTraversal.RecurseOnQuery(qp, IsInvalidInSubCube, null, null, null, IsBooleanOrOrderByFormulaMember, out _);
    }

    private bool IsBooleanOrOrderByFormulaMember(IQueryPart qp)
    {
        // Checks ancestry against the whole query, while GetCalculatedMembers checks it relative
        // to the part being searched.
        return MdxQuery.IsBoolean(qp) || (qp is FormulaMember && QueryPartTraversal.GetAncestry(Query, qp.Guid).FirstOrDefault() is SetTemplateInstance);
    }

    private bool IsInvalidInSubCube(IQueryPart qp)
    {
        return qp.IfIs((ISetComponent sc)=> sc.IsInvalidInSubCube(CubeDef));
    }

    protected override SetListJoiner GetSetListJoiner(SetList sets)
    {
        return new CellSetSetListJoiner(this, sets);
    }

    /// <summary>
    /// Declares the summary member in the WITH clause with caption Total and returns the same name.
    /// The solve order comes from the override if given, else from the template's CalculationOrder.
    /// </summary>
    public Member DeclareSummaryInWith(Member summaryUniqueName, Axis axis, TypedTemplateInstance typedTemplateInstance,
                             IMdxObject summaryExpression, uint? calculationOrderOverride = null)
    {
        AddToDeclarationExpressions(
                ExpressionType.Member,
                summaryUniqueName,
                summaryExpression,
                CreateSummaryMemberProperties(calculationOrderOverride ?? typedTemplateInstance.TemplateInstance.CalculationOrder));
        return summaryUniqueName;
    }

    private List CreateSummaryMemberProperties(uint calculationOrder)
    {
        List properties = new List();
        AddCaptionToProperties(properties, "Total");
        AddSolveOrderToProperties(properties, calculationOrder);
        return properties;
    }

    /// <summary>
    /// The marker is the axis-count marker for the system axis-count template, otherwise the
    /// subtotal marker when the axis includes subtotals, otherwise the summary marker. The member
    /// is then placed on the given hierarchy, named from the template name, the marker and its
    /// guid.
    /// </summary>
    public static Member BuildSummaryUniqueName(TypedTemplateInstance typedTemplateInstance, Axis axis,
        string hierarchy)
    {
        var summaryMarker = QueryPart.IsSystemTemplate(typedTemplateInstance, SystemResources.SummaryAxisCount) ? AxisCountMarker :
                                axis.IncludeSubtotals ? QueryConstants.SubtotalMarker : QueryConstants.SummaryMarker;
        var summaryDimension =
            typedTemplateInstance.Name.DefaultCultureValue + summaryMarker + ":" +
            ToBracketedString(typedTemplateInstance.Guid);
        return new Member()
            .Dimension(hierarchy)
            .Dimension(summaryDimension);
    }

    public IMdxObject GetSummaryExpression(Axis axis, TypedTemplateInstance typedTemplateInstance,
                                  IMdxObject summarySet, IReadOnlyList<string> dimensionality)
    {
        // Templates that do not summarise over leaves, and every drill-through query, use the
        // summary set as given.
        if (!typedTemplateInstance.TemplateInstance.SummaryOverLeaves
            || Query is DrillThroughAnalysisQuery)
        {
            return GetMdx(typedTemplateInstance, summarySet, axis);
        }

        // Otherwise non-leaf members are removed, granularity is adjusted against the opposite
        // axis, and the result is cross-joined with current-member sets of conflicting hierarchies
        // on the opposite axis.
        var innerSummarySet = CreateSummaryOverLeavesSet(summarySet, axis, dimensionality);
        IMdxObject summarySetWithOtherAxisCalc = DomGeneratorHelper.AggregateWithCrossJoin(_summarySetGranularityAdjustor
                .AdjustGranularityIfRequired(innerSummarySet, axis.Dimensionality, axis, GetOppositeAxis(axis))
                .ToEnumerable()
                .Concat(GetOppositeAxisAutoExistsSet(axis)));

        return GetMdx(typedTemplateInstance, summarySetWithOtherAxisCalc, axis);
    }

    /// <summary>
    /// Returns an empty sequence when there is no opposite axis.
    /// </summary>
    private IEnumerable<MdxSet> GetOppositeAxisAutoExistsSet(Axis axis)
    {
        var oppositeAxis = GetOppositeAxis(axis);
        return oppositeAxis?.Dimensionality
            .Where(a => _attributeChainHelper.IsConflict(a, axis.Dimensionality))
            .Select(a => new MdxSet().MdxObject(DomGeneratorHelper.BuildCurrentMember(a)))
            ?? Enumerable.Empty<MdxSet>();
    }

    /// <summary>
    /// For example, with hierarchy [A] placed on the axis as a single level and [B] as several
    /// levels, only [B] produces an ascendant set: the crossjoin of A's extracted members with B's
    /// declared ascendants set.
    /// </summary>
    public IMdxObject CreateSummaryOverLeavesSet(IMdxObject innerSummarySet, Axis axis,
                                        IReadOnlyList<string> innerSummaryHierarchies)
    {
        //This set is used by functions like COUNT and AVG
        var summarySetWithAscendants = new MdxSet().MdxObject(innerSummarySet);
        var ascendantSets =
            innerSummaryHierarchies.Where(hierarchy => !IsSingleLevel(axis, hierarchy))     //Fine with non conflicting dimensionality
            .Select(hierarchy =>
                GetNonLeafSetForHierarchy(axis, innerSummaryHierarchies, hierarchy, summarySetWithAscendants));
        var ascendants = DomGeneratorHelper.AggregateWithConcat(ascendantSets);

        // Except removes from the inner set the concatenated ascendant sets, one for each
        // multi-level hierarchy. Single-level hierarchies are left out.
        return new MdxFunction(FunctionName.Except).Parameter(innerSummarySet).Parameter(ascendants);
    }

    /// <summary>
    /// True only when the axis has exactly one set on exactly this hierarchy, that set is a Level,
    /// and every template on it is in the accepted list.
    /// </summary>
    private static bool IsSingleLevel(Axis axis, string hierarchy)
    {
        var level = GetSingleLevel(hierarchy, axis);
        return level != null && level.TemplateInstances.None(ti => !IsAcceptableTemplateInstance(ti));
    }

    private static bool IsAcceptableTemplateInstance(TypedTemplateInstance templateInstance)
    {
        return AcceptableTemplates().Contains(templateInstance.TemplateResourceReference.Id);
    }

    private static IEnumerable<Guid> AcceptableTemplates()
    {
        yield return SystemResources.AxisNullFilter;
        yield return SystemResources.AxisZeroFilter;
        yield return SystemResources.AxisHead;
        yield return SystemResources.AxisOrder;
        yield return SystemResources.AxisSubset;
    }

    private IMdxObject GetNonLeafSetForHierarchy(Axis axis,
        IEnumerable<string> innerSummaryHierarchies,
        string ascendantsHierarchy,
        MdxSet summarySetWithAscendants)
    {
        // The hierarchy under consideration is replaced by its declared ascendants set; every
        // other hierarchy keeps its extracted members, or its Level when single-level.
        var hierarchySets = innerSummaryHierarchies.Select(h =>
            {
                if (h == ascendantsHierarchy)
                {
                    var axisCrossHierarchyAscendants = HierarchyAscendants(axis, ascendantsHierarchy, summarySetWithAscendants);
                    return axisCrossHierarchyAscendants;
                }
                return HierarchySet(summarySetWithAscendants, h, axis);
            });
        
            return DomGeneratorHelper.AggregateWithCrossJoin(hierarchySets);
    }

    private IMdxObject HierarchySet(MdxSet summarySetWithAscendants, string hierarchy,
        Axis axis)
    {
        if (!IsSingleLevel(axis, hierarchy))
        {
            return DomGeneratorHelper.MdxExtract(summarySetWithAscendants, hierarchy.ToEnumerable<string>());
        }

        var level = GetSingleLevel(hierarchy, axis)!;
        return Level(level);
    }

    /// <summary>
    /// SingleOrDefaultIfMore is applied twice, so the result is null when several sets match, when
    /// a matching set spans several hierarchies, or when the match is not a Level.
    /// </summary>
    private static Level? GetSingleLevel(string hierarchy, Axis axis)
    {
        return axis.Sets.Sets.Where(s => s.Dimensionality.SingleOrDefaultIfMore() == hierarchy)
            .SingleOrDefaultIfMore() as Level;
    }

    /// <summary>
    /// Declares a set named after the hierarchy with brackets removed plus " Ascendants", tied to
    /// the axis guid; [Product].[Category] gives Product.Category Ascendants. It is a Generate over
    /// the extracted hierarchy members, each giving a LastPeriods call driven by a Count over the
    /// current member.
    /// </summary>
    private Member HierarchyAscendants(Axis axis, string hierarchy, MdxSet summarySetWithAscendants)
    {
        var stripped = hierarchy.Replace("[", "").Replace("]", "");
        var declareMember =
            new Member().Dimension(stripped + " Ascendants", ToBracketedString(axis.Guid));
        var declareMemberSet = new MdxFunction(FunctionName.Generate)
            .Parameter(DomGeneratorHelper.MdxExtract(summarySetWithAscendants, hierarchy.ToEnumerable<string>()))
            .Parameter(new MdxFunction(FunctionName.LastPeriods)
                .Parameter(new MdxFunction(FunctionName.Count).Parameter(DomGeneratorHelper.BuildCurrentMember(hierarchy)))
                .Parameter(DomGeneratorHelper.BuildCurrentMember(hierarchy)));

        AddToDeclarationExpressions(
            ExpressionType.Set,
            declareMember,
            declareMemberSet);

        return declareMember;
    }

    /// <summary>
    /// Axes that are empty, measures-only or without summary templates get only their non-summary
    /// templates. Otherwise subtotals replace the pre-summary and summary wrapping, and
    /// post-summary templates follow either way.
    /// </summary>
    protected IMdxObject WrapAxisInReferenceTemplates(IMdxObject axisMdx, Axis axis,
                                                IEnumerable<SetTemplateInstance> axisSubsetTemplates)
    {
        IMdxObject resultMdx = axisMdx;
        if (AxisIsEmptyOrMeasuresOnly(axis) || SummaryTemplates(axis).None())
        {
            resultMdx = WrapAxisInReferenceTemplates(resultMdx, NonSummaryReferenceTemplates(axis), axis);
        }
        else
        {
            if (axis.IncludeSubtotals)
            {
                resultMdx = ApplyAxisSubTotals(axisMdx, axis);
            }
            else
            {
                resultMdx = WrapAxisInReferenceTemplates(resultMdx, PreSummaryTemplates(axis), axis);
                resultMdx = WrapAxisInSummaryTemplates(resultMdx, axis);
            }

            resultMdx = WrapAxisInReferenceTemplates(resultMdx, PostSummaryTemplates(axis), axis);
        }

        //Give the Axis MDX a name, in preparation for any axisSubsetTemplates (e.g. Having, OrderBy, HeadTailN)
        var axisPostOrder = new Member().Dimension(axis.Sets.Name.DefaultCultureValue + PostOrderToken,  ToBracketedString(AxisGuid));
        AddToDeclarationExpressions(ExpressionType.Set, axisPostOrder, resultMdx);
        resultMdx = WrapAxisCountSummaryTemplate(axisPostOrder, axis);

        foreach (var template in axisSubsetTemplates)
        {
            // Each subset template is attached to the axis only while its MDX is generated, and
            // removed in finally so the axis keeps its original templates.
            try
            {
                axis.TemplateInstances.Add(template);
                resultMdx = GetMdx(template, resultMdx, axis);
            }
            finally
            {
                axis.TemplateInstances.Remove(template);
            }
        }

        return resultMdx;
    }

    /// <summary>
    /// Builds its own granularity adjustor from a new factory instead of the shared one, and passes
    /// whether a pre-aggregate calculation meets the axis.
    /// </summary>
    private IMdxObject ApplyAxisSubTotals(IMdxObject axisMdx, Axis axis)
    {
        var singleLevelOptimizer = new SubtotalSingleLevelOptimizer(this, _attributeChainHelper,
            axis, HasIntersectingPreAggregateCalculation(axis));
        CompositeGranularityAdjustorFactory factory = new CompositeGranularityAdjustorFactory(this, _attributeChainHelper);
        var subTotalSummaryExpressionGenerator =
            new SubtotalSummaryExpressionGenerator(this, _attributeChainHelper, factory.Create(), axis,
                GetOppositeAxis(axis), singleLevelOptimizer);
        return new SubtotalDomGenerator(this, axisMdx, axis,
            subTotalSummaryExpressionGenerator).ApplyAxisSubtotals();
    }

    /// <summary>
    /// True when any filter, or the opposite axis, holds a calculated cube measure or a
    /// pre-aggregate calculation.
    /// </summary>
    private bool HasIntersectingPreAggregateCalculation(Axis axis)
    {
        var axisDim = GetOppositeAxis(axis);

        return QueryPartTraversal.RecurseOnQueryParts(Filters,IsPreAggregateCalculationOrCubeCalculatedMeasure).Any() ||
               (axisDim != null &&
                QueryPartTraversal.RecurseOnQuery(axisDim, IsPreAggregateCalculationOrCubeCalculatedMeasure, null, null, null, null, out _).Any());
    }

    /// <summary>
    /// Returns the first axis that is not the given one, and null when the query has only that
    /// axis.
    /// </summary>
    public Axis GetOppositeAxis(Axis axis)
    {
        return AnalysisQuery.Axes.FirstOrDefault(a => !object.Equals(a, axis));
    }

    /// <summary>
    /// Determines whether this instance is a member involved in a pre aggregate calculation.
    /// </summary>
    /// <param name="queryPart">The query part.</param>
    /// <returns>
    ///   <c>true</c> if the specified query part is pre-aggregate member; otherwise, <c>false</c>.
    /// </returns>
    private bool IsPreAggregateCalculationOrCubeCalculatedMeasure(IQueryPart queryPart)
    {
        // The switch chooses between resulting calculation orders and raw calculation orders. In
        // the raw branch, a numeric template whose own order is 0 falls back to its template
        // instance's order.
        if (CoreSwitch.CalculatedMemberCalculationOrderFromSingleNumeric.Enabled)
        {
            if (queryPart is Measure { UniqueName: var measureUniqueName } && CubeDef.GetMeasure(measureUniqueName) is {IsCalculated:true} ||
                queryPart is NumericTemplateInstance { ResultingCalculationOrder: var queryCalculationOrder} && IsPreAggregate(queryCalculationOrder) ||
                queryPart is PelvazoCalculatedMemberInstance { CalculatedMemberResource: { ResourceForRead: { ResultingCalculationOrder: var calculatedMemberCalculationOrder} } } && IsPreAggregate(calculatedMemberCalculationOrder))
            {
                return true;
            }
        }
        else
        {
            return queryPart.IfIs((Measure m) =>
            {
                var measure = CubeDef.GetMeasure(m.UniqueName);
                return measure != null && measure.IsCalculated;
            }) || queryPart.IfIs((NumericTemplateInstance qp) =>
            {
                return IsPreAggregate(qp.CalculationOrder) ||
                       (qp.CalculationOrder == 0 &&
                        IsPreAggregate(qp.TemplateInstance.CalculationOrder));
            })
            || queryPart.IfIs((PelvazoCalculatedMemberInstance cm) =>
                IsPreAggregate(cm.CalculatedMemberResource.ResourceForRead.CalculationOrder));
        }
        return false;
    }

    /// <summary>
    /// Pre-aggregate means a calculation order that is present, non-zero and below 2000: null and 0
    /// give false, 1500 gives true, and 2000 gives false.
    /// </summary>
    private static bool IsPreAggregate(uint? calculationOrder)
    {
        return calculationOrder is not null and not 0 and < 2000;
    }

    internal IMdxObject WrapAxisInReferenceTemplates(IMdxObject resultMdx,
        IEnumerable<TypedTemplateInstance> typedTemplateInstances, Axis axis)
    {
        // Templates are applied in the given order, each wrapping the MDX produced by the previous
        // one.
        foreach (var typedTemplateInstance in typedTemplateInstances)
        {
            resultMdx = GetMdx(typedTemplateInstance, resultMdx, axis);
        }

        return resultMdx;
    }

    private static bool AxisIsEmptyOrMeasuresOnly(Axis axis)
    {
        return axis.Dimensionality.Count == 0 || QueryPart.IsMeasuresOnly(axis.Dimensionality);
    }

    private static IEnumerable<TypedTemplateInstance> NonSummaryReferenceTemplates(Axis axis)
    {
        return axis.TemplateInstances.Where(QueryPart.IsNotSummaryTemplate);
    }

    /// <summary>
    /// Pre-summary templates are those before the first summary template in ReferenceOrder. With
    /// Order, Sum, Head and Filter in that order, Order is pre-summary and Head and Filter are
    /// post-summary.
    /// </summary>
    internal static IEnumerable<TypedTemplateInstance> PreSummaryTemplates(Axis axis)
    {
        return AxisTemplatesInOrder(axis).TakeWhile(QueryPart.IsNotSummaryTemplate);
    }

    /// <summary>
    /// The system axis-count template is excluded here because WrapAxisCountSummaryTemplate handles
    /// it separately.
    /// </summary>
    private static IEnumerable<TypedTemplateInstance> SummaryTemplates(Axis axis)
    {
        return AxisTemplatesInOrder(axis).Where(t =>
            QueryPart.IsSummaryTemplate(t) && !QueryPart.IsSystemTemplate(t, SystemResources.SummaryAxisCount));
    }

    private static IEnumerable<TypedTemplateInstance> PostSummaryTemplates(Axis axis)
    {
        return AxisTemplatesInOrder(axis)
            .SkipWhile(QueryPart.IsNotSummaryTemplate)
            .Where(QueryPart.IsNotSummaryTemplate);
    }

    private static IEnumerable<TypedTemplateInstance> AxisTemplatesInOrder(Axis axis)
    {
        return axis.TemplateInstances.OrderBy(t => t.TemplateInstance.ReferenceOrder);
    }

    private IMdxObject WrapAxisInSummaryTemplates(IMdxObject axisMdx, Axis axis)
    {
        return CreateAxisSummaryTemplateWrapper().Wrap(axisMdx, axis);
    }

    /// <summary>
    /// Without an axis-count template the MDX is returned unchanged. Otherwise the count member is
    /// declared, and the result is a set with the conditional summary tuple first, followed by the
    /// axis members.
    /// </summary>
    private IMdxObject WrapAxisCountSummaryTemplate(IMdxObject axisMdx, Axis axis)
    {
        var axisCountTemplate =
            axis.TemplateInstances.FirstOrDefault(
                t => t.TemplateResource.Id == SystemResources.SummaryAxisCount);

        if (axisCountTemplate == null)
        {
            return axisMdx;
        }

        IMdxObject summarySet = GetMdx(axisCountTemplate, axisMdx, axis);
        var summaryHierarchy = GetSafeSingleHierarchy(axis.Dimensionality);
        var summaryUniqueName = BuildSummaryUniqueName(axisCountTemplate, axis, GetSafeSingleHierarchy(axis.Dimensionality));
        DeclareSummaryInWith(summaryUniqueName, axis, axisCountTemplate, summarySet);
        var axisMdxWithAxisCountWrapped = CreateSummaryTupleOrEmptySet(axisMdx, axis, axis.Dimensionality, summaryHierarchy,
            summaryUniqueName);

        IMdxObject wrappedAxisMdx = new MdxSet().MdxObject(axisMdxWithAxisCountWrapped).MdxObject(axisMdx);
        return wrappedAxisMdx;
    }

    /// <summary>
    /// Each hierarchy gets the summary member on the summary hierarchy and a filler member
    /// elsewhere, and a tuple with no hierarchies holds just the summary member. The IIf yields
    /// that tuple only when the axis set has at least one member, and an empty set otherwise.
    /// </summary>
    internal IMdxObject CreateSummaryTupleOrEmptySet(IMdxObject axisMdx, Axis axis, IEnumerable<string> innerSummaryHierarchies, string summaryHierarchy,
        Member summaryUniqueName)
    {
        var tuple = new Tuple();
        foreach (var hierarchy in innerSummaryHierarchies)
            tuple.Member(hierarchy == summaryHierarchy? summaryUniqueName : CreateSummaryTupleMember(axisMdx, axis, hierarchy));
        if (tuple.ExpressionList.Count == 0)
            tuple.Member(summaryUniqueName);

        var isNotEmpty = new MdxFunction(FunctionName.Count).PrefixSet(new MdxSet().MdxObject(axisMdx));
        IMdxObject axisOrNonEmptySet = new MdxFunction(FunctionName.IIf)
                .Parameter(new Operation(">", isNotEmpty, new MdxString("0")))
                .Parameter(new MdxSet().MdxObject(tuple))
                .Parameter(new MdxSet());
        return axisOrNonEmptySet;
    }

    /// <summary>
    /// Uses the unknown member when the hierarchy has one and its dimension is not used by a filter
    /// or by the opposite axis; otherwise it uses the default member.
    /// </summary>
    protected virtual IMemberObject CreateSummaryTupleMember(IMdxObject axisMdx, Axis axis,
        string hierarchy)
    {
        return HierarchyHasUnknownMember(hierarchy) && !FilterOrOppositeAxisIncludesSameDimension(hierarchy, axis)
            ? UnknownMember(hierarchy)
            : DefaultMember(hierarchy);
    }

    private IMemberObject UnknownMember(string hierarchy)
    {
        // Tabular does not support the old [Hierarchy].UNKNOWNMEMBER syntax, we need to use the .[] syntax with an empty string sometimes to get unknown key.
        return CubeDef.StorageEngine != StorageEngine.Tabular ? SsasUnknownMember(hierarchy) : TabularUnknownMember(hierarchy);
    }

    private static IMemberObject SsasUnknownMember(string hierarchy)
    {
        return new MdxFunction(FunctionName.UnknownMember).PrefixMember(new Tuple().Member(new Member().Dimension(hierarchy)));
    }

    private static IMemberObject TabularUnknownMember(string hierarchy)
    {
        return new Member().Dimension(hierarchy).Key(string.Empty);
    }

    private static IMemberObject DefaultMember(string hierarchy)
    {
        return new MdxFunction(FunctionName.DefaultMember).PrefixMember(new Tuple().Member(new Member().Dimension(hierarchy)));
    }

    /// <summary>
    /// The name looked up in the cube follows the storage engine, either the tabular empty-key form
    /// or the hierarchy name plus .UNKNOWNMEMBER.
    /// </summary>
    internal bool HierarchyHasUnknownMember(string hierarchy)
    {
        var unknownMember = CubeDef.StorageEngine == StorageEngine.Tabular ? TabularUnknownMember(hierarchy).Print() :
           hierarchy + ".UNKNOWNMEMBER";
        return CubeDef.GetMember(unknownMember) != null;
    }

    /// <summary>
    /// Compares at dimension level, so another hierarchy of the same dimension in a filter or on
    /// the opposite axis also counts.
    /// </summary>
    private bool FilterOrOppositeAxisIncludesSameDimension(string hierarchy, Axis axis)
    {
        var oppositeAxisDimensionality = GetOppositeAxis(axis)?.Dimensionality ?? Enumerable.Empty<string>();
        var filteredDimensions = CubeDef.GetDimensionUniqueNamesForHierarchies(ExplodedFilterDimensionality.Concat(oppositeAxisDimensionality));
        var cubeHierarchy = CubeDef.GetHierarchy(hierarchy);
        return cubeHierarchy != null && filteredDimensions.Contains(cubeHierarchy.DimensionUniqueName);
    }

    /// <summary>
    /// Filter hierarchies plus those found inside sub-cube filters, computed on first read and
    /// cached.
    /// </summary>
    public HashSet<string> ExplodedFilterDimensionality => _explodedFilterDimensionality ??=
        Filters.SelectMany(filter => filter.Dimensionality.Concat(SubCubeFilterDimensionality(filter))).ToHashSet();
    
    private HashSet<string>? _explodedFilterDimensionality;

    private IEnumerable<string> SubCubeFilterDimensionality(SetList filter)
    {
        var subCubeSetLists =
            filter.Sets.Where(QueryPart.IsSubCubeFilter)
                .Cast<SetTemplateInstance>()
                .Select(sc => sc.GetInstanceValue("@Set"))
                .OfType<SetList>();

        // Sub-cube @Set lists are expanded against the axis hierarchies before their hierarchies
        // are collected.
        return QueryHelper.ExpandFiltersForDrillthroughOrSubCubing(Connection!, subCubeSetLists, GetPossibleHierarchyConflicts(), false, false)
            .SelectMany(sl => sl.Dimensionality).ToList();
    }

    /// <summary>
    /// The axis-null filter must be applied before the axes are visited and removed after, so that
    /// only the generated MDX reflects it.
    /// </summary>
    private void GetMdx(IList<Axis> axes)
    {
        ApplyAxisFilter(axes);
        foreach (var axis in axes)
        {
            DomQuery.Select(
                axis.Accept(this),
                DimensionProperties);
        }

        RemoveAxisFilter(axes);
    }

    /// <summary>
    /// Only the second axis is considered; it gains AxisNullFilter templates when allowed, and any
    /// left from earlier are removed otherwise.
    /// </summary>
    private void ApplyAxisFilter(IEnumerable<Axis> axes)
    {
        var axis = GetRowsAxis(axes);

        if (axis is null)
            return;

        if (ShouldApplyAxisFilter(axis))
        {
            ApplyAxisNullToISets(axis);
        }
        else
        {
            QueryHelper.RemoveAxisNullFromISets(axis);
        }
    }

    private bool ShouldApplyAxisFilter(Axis? axis)
    {
        // Blocked by context-requiring templates, by a possible time context on the axis, and by
        // measures on the axis.
        return axis != null &&
               axis.IsAxisFilterApplied
               //If there is another axis with time context provided, including it in filter would destroy the time context
               && !AnalysisQuery.ContainsContextRequiringTemplate
               && !MightProvideTimeContext(axis)
               && !ContainsMeasuresDimensionality(axis);
    }

    private bool MightProvideTimeContext(Axis axis)
    {
        // Only a multi-hierarchy axis with a time hierarchy qualifies, and only when some query
        // part requires time context.
        return QueryContainsTimeContextTemplate &&
               !axis.Dimensionality.IsSingular() && axis.Dimensionality.Any(CubeDef.IsTimeHierarchy);
    }

    /// <summary>
    /// Traverses the whole query on every read, as this value is not cached.
    /// </summary>
    private bool QueryContainsTimeContextTemplate => AnalysisQuery.RecurseOnQuery(QueryPart.RequiresTimeContext).Any();

    private static bool ContainsMeasuresDimensionality(Axis axis)
    {
        return axis.Dimensionality.Contains("[Measures]");
    }

    private static void RemoveAxisFilter(IEnumerable<Axis> axes)
    {
        var axis = GetRowsAxis(axes);
        if (axis != null)
        {
            QueryHelper.RemoveAxisNullFromISets(axis);
        }
    }

    /// <summary>
    /// Takes the second axis by position, or null when there are fewer than two.
    /// </summary>
    private static Axis? GetRowsAxis(IEnumerable<Axis> axes)
    {
        return axes.ElementAtOrDefault(1);
    }

    public override IMdxObject SummaryReferenceMember(SummaryReferenceMember member)
    {
        using var diagnostics = QueryDebugDiagnosticsRecorder.Create(member, DomQuery);
        // Resolves the referenced summary template and rebuilds the same unique name under which
        // the axis declared its summary member.
        var templateInstance = (TypedTemplateInstance)member.GetReference(QueryPartsForReferenceLookups);
        // First throws if the template is not under any axis.
        var axis = QueryPartTraversal.GetAncestry(AnalysisQuery, templateInstance.Guid).OfType<Axis>().First();
        var summaryUniqueName = BuildSummaryUniqueName(templateInstance, axis,
            member.HierarchyUniqueName);
        return summaryUniqueName;
    }

    public override IMdxObject ReferenceMember(ReferenceMember member)
    {
        using var diagnostics = QueryDebugDiagnosticsRecorder.Create(member, DomQuery);
        var reference = member.GetReference(QueryPartsForReferenceLookups);
        // The referenced part is visited in the axis context of where it lives, not where the
        // reference appears.
        using (NewDomGeneratorScope(axisEnum: GetQueryPartAxisEnum(reference)))
        {
            var result = reference.Accept(this);
            return WrapInReferenceTemplates(result, member);
        }
    }

    protected internal override IMdxObject GetExpressionTemplateMdx(TypedTemplateInstance typedTemplateInstance,
        IMdxObject? wrappedMdxObject, IQueryPart? defaultFieldQueryPart)
    {
        // A new expression template generator is created for each call.
        return new CellSetExpressionTemplateDomGenerator(this, UserParameterPopulator).GetMdx(typedTemplateInstance, wrappedMdxObject, defaultFieldQueryPart);
    }

    public override IMdxObject ReferenceSet(ReferenceSet referenceSet)
    {
        using var diagnostics = QueryDebugDiagnosticsRecorder.Create(referenceSet, DomQuery);
        // Same pattern as ReferenceMember, but the result is wrapped as a set.
        var reference = referenceSet.GetReference(QueryPartsForReferenceLookups);
        using (NewDomGeneratorScope(axisEnum: GetQueryPartAxisEnum(reference)))
        {
            var result = reference.Accept(this);
            return GetSetWrappedInReferenceTemplates(result, referenceSet);
        }
    }

    /// <summary>
    /// Find ancestry to query parts at the top level of the calc, these do not know which axis they are on.
    /// </summary>
    /// <param name="queryPart">The query part.</param>
    private Axis? GetQueryPartAxis(IQueryPart queryPart)
    {
        var queryPartAncestry = QueryPartTraversal.GetAncestry(Query, queryPart.Guid).OfType<Axis>();
        return queryPartAncestry.LastOrDefault();
    }

    /// <summary>
    /// Maps the part's axis to Columns or Rows by equality with the query's axes, and returns None
    /// for a part outside them.
    /// </summary>
    private AxisEnum GetQueryPartAxisEnum(IQueryPart queryPart)
    {
        var lastAxis = GetQueryPartAxis(queryPart);
        if (lastAxis == null)
        {
            return AxisEnum.None;
        }
        if (!lastAxis.Equals(AnalysisQuery.ColumnsAxis))
        {
            if (!lastAxis.Equals(AnalysisQuery.RowsAxis))
            {
                return AxisEnum.None;
            }
            
            return AxisEnum.Rows;
        }
        
        return AxisEnum.Columns;
    }
}
