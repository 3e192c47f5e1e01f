#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Member = Pelvazo.Mdx.MdxClass.Member;
using SetList = Pelvazo.Query.QueryParts.SetList;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Turns a query's parts into an MDX DOM (045's model): each query part visits into an MDX object,
    /// calculated members and named sets are declared in the WITH list, the query's filters become the
    /// sub-cube and WHERE slicer, and <see cref="GetQueryString"/> prints the statement sent to the server.
    /// Base of the cellset, slicer, KPI and cube-script generators; also used as is for sub-cubes and
    /// named sets.
    /// </summary>
    public class DomGenerator : IQueryPartVisitor<IMdxObject>
    {
        /// <summary>Marks the axis count summary member in its unique name.</summary>
        public static readonly string AxisCountMarker = ",AxisCount" + QueryConstants.PelvazoToken;

        /// <summary>Marks the calculated member that stands for a resource part.</summary>
        public static readonly string ResourcePartMarker = "ResourcePart" + QueryConstants.PelvazoToken;

        /// <summary>Marks the named sets of the query's own named-set instances.</summary>
        protected static readonly string PelvazoSetMarker = "Set" + QueryConstants.PelvazoToken;

        protected const string AxisFinalMarker = "Final";
        protected const string PostOrderToken = "PostOrder";

        /// <summary>
        /// The guid part of the axis set names (columns:{guid}); templates that refer to the opposite
        /// axis rebuild the same name, so it is one value for all generators.
        /// </summary>
        public static readonly Guid AxisGuid = new Guid("6a1f3c52-0d4e-4b7a-9e21-5c8d7f0b3a94");

        private readonly Stack<DomGeneratorScope> _scopes = new Stack<DomGeneratorScope>();
        private readonly HashSet<Guid> _withDefinitions = new HashSet<Guid>();
        private IMdxQuery _query;
        private IEnumerable<IQueryPart> _queryPartsForReferenceLookups;

        public DomGenerator(ICubeDefinition cubeDef, IMdxQuery query, ICubeConnectionInfo connection)
        {
            CubeDef = cubeDef;
            _query = query;
            Connection = connection;
            DomQuery = new SelectStatement();
            _scopes.Push(new DomGeneratorScope(this, null));
        }

        #region State

        public ICubeDefinition CubeDef { get; }

        public ICubeConnectionInfo Connection { get; }

        protected internal virtual IMdxQuery Query
        {
            get => _query;
            set => _query = value;
        }

        /// <summary>The SELECT statement being built.</summary>
        public SelectStatement DomQuery { get; }

        /// <summary>Where WITH declarations go: the query's WITH list (a cube script puts them in its statements).</summary>
        protected virtual Collection<IMdxObject> ExpressionList => DomQuery.WithExpressionList;

        /// <summary>Parameter markers are written instead of values (dates, periods, current members).</summary>
        public bool ParameterizeQuery { get; set; }

        /// <summary>The parts references (reference members/sets) are looked up in; the query's own parts unless set.</summary>
        public IEnumerable<IQueryPart> QueryPartsForReferenceLookups
        {
            get => _queryPartsForReferenceLookups ?? Query?.QueryParts ?? Enumerable.Empty<IQueryPart>();
            set => _queryPartsForReferenceLookups = value;
        }

        public IConfiguredCube CubeConfiguration =>
            (Connection as ICubeConnectionInfoWithConfiguration)?.CubeConfiguration ?? NullConfiguredCube.Instance;

        public DomGeneratorScope CurrentScope => _scopes.Peek();

        public bool InlineSets => CurrentScope.InlineSets;

        public bool InlineMembers => CurrentScope.InlineMembers;

        public AxisEnum AxisContext => CurrentScope.AxisContext;

        /// <summary>The calculation order calculated members declared in this scope take, when one is set.</summary>
        public uint? CalculationOrder => CurrentScope.CalculatedMemberCalculationOrder;

        public bool UseOppositeAxisSnapshot => CurrentScope.UseOppositeAxisSnapshot;

        /// <summary>The filters applied from outside (slicers, page filters), those for the connection's catalog.</summary>
        protected IEnumerable<SetList> ExternalFilters =>
            (Query?.ExternalFilterProviders ?? (ICollection<IFilterProvider>)Array.Empty<IFilterProvider>())
            .SelectMany(fp => fp.GetFiltersApplicableToCatalog(Connection?.DatabaseName))
            .ToList();

        /// <summary>The set lists the query is filtered by: they make the sub-cube and WHERE clause.</summary>
        protected internal virtual IEnumerable<SetList> Filters => ExternalFilters;

        /// <summary>The hierarchies the query's own parts are on.</summary>
        protected internal virtual IEnumerable<string> QueryDimensionality =>
            Filters.SelectMany(f => f.Dimensionality).Distinct();

        /// <summary>The measure groups of the query's measures (cube lookups).</summary>
        public IReadOnlyList<string> MeasureGroupNames =>
            CubeDef == null
                ? Array.Empty<string>()
                : Query.RecurseOnQuery(qp => qp is Measure, null, null, null, null)
                       .Cast<Measure>()
                       .Select(m => CubeDef.GetMeasure(m.UniqueName)?.MeasureGroup)
                       .Where(n => n.IsNotEmpty())
                       .Distinct()
                       .ToList();

        /// <summary>The measures of the query's measure groups, as MeasureGroupMeasures("group") joined.</summary>
        public IMdxObject QueryMeasureGroupMeasures
        {
            get
            {
                var sets = MeasureGroupNames
                           .Select(n => (IMdxObject)new MdxFunction(FunctionName.MeasureGroupMeasures, n.AsDoubleQuotedExpression()))
                           .ToList();
                return sets.Count == 0 ? new MdxSet() : sets.AggregateWithConcat();
            }
        }

        public virtual MdxDateTimeParameterPopulator DateTimeParameterPopulator =>
            new MdxDateTimeParameterPopulator(
                GetCurrentQueryDateProvider(),
                new DateDimensionKeyFormatProvider(CubeConfiguration),
                AmoDataManagerFactory.CreateAmoDataManager(Connection),
                CubeDef.StorageEngine);

        public virtual CurrentPeriodMdxReplacer CurrentPeriodMdxReplacer =>
            new CurrentPeriodMdxReplacer(
                CubeDef,
                GetCurrentQueryDateProvider(),
                AmoDataManagerFactory.CreateAmoDataManager(Connection),
                new DateDimensionKeyFormatProvider(CubeConfiguration));

        protected MdxUserParameterPopulator UserParameterPopulator => new MdxUserParameterPopulator();

        protected ICurrentQueryDateProvider GetCurrentQueryDateProvider() => new CurrentQueryDateProvider();

        #endregion

        #region Scopes

        /// <summary>
        /// Opens a generation scope: the settings given change for what is generated until the scope is
        /// disposed; those not given keep the enclosing scope's values.
        /// </summary>
        public DomGeneratorScope NewDomGeneratorScope(
            bool? inlineSets = null,
            bool? inlineMembers = null,
            bool? inlineMemberSets = null,
            bool? treatMeasuresAsMembers = null,
            bool? usePropertyInsteadOfFunctionIfScalar = null,
            bool? disableFormatString = null,
            bool? applyExistsPrimitives = null,
            AxisEnum? axisEnum = null,
            AxisEnum? axisContext = null,
            uint? calculatedMemberCalculationOrder = null,
            IQueryPart queryPart = null,
            IQueryPart queryPartForScope = null,
            SetList set = null,
            bool? generateAsGenericFormula = null,
            bool? IsDimensionalityTest = null,
            bool? ShouldIncludeDrillThroughWherePredicate = null,
            bool? queryDiagnosis = null,
            bool? useOppositeAxisSnapshot = null)
        {
            var parent = _scopes.Peek();
            var scope = new DomGeneratorScope(this, parent)
            {
                InlineSets = inlineSets ?? parent.InlineSets,
                InlineMembers = inlineMembers ?? parent.InlineMembers,
                InlineMemberSets = inlineMemberSets ?? parent.InlineMemberSets,
                TreatMeasuresAsMembers = treatMeasuresAsMembers ?? parent.TreatMeasuresAsMembers,
                UsePropertyInsteadOfFunctionIfScalar = usePropertyInsteadOfFunctionIfScalar ?? parent.UsePropertyInsteadOfFunctionIfScalar,
                DisableFormatString = disableFormatString ?? parent.DisableFormatString,
                ApplyExistsPrimitives = applyExistsPrimitives ?? parent.ApplyExistsPrimitives,
                AxisContext = axisEnum ?? axisContext ?? parent.AxisContext,
                CalculatedMemberCalculationOrder = calculatedMemberCalculationOrder ?? parent.CalculatedMemberCalculationOrder,
                QueryPart = queryPart ?? queryPartForScope ?? parent.QueryPart,
                Set = set ?? parent.Set,
                GenerateAsGenericFormula = generateAsGenericFormula ?? parent.GenerateAsGenericFormula,
                IsDimensionalityTest = IsDimensionalityTest ?? parent.IsDimensionalityTest,
                ShouldIncludeDrillThroughWherePredicate = ShouldIncludeDrillThroughWherePredicate ?? parent.ShouldIncludeDrillThroughWherePredicate,
                QueryDiagnosis = queryDiagnosis ?? parent.QueryDiagnosis,
                UseOppositeAxisSnapshot = useOppositeAxisSnapshot ?? parent.UseOppositeAxisSnapshot,
            };
            _scopes.Push(scope);
            return scope;
        }

        private void EndScope(DomGeneratorScope scope)
        {
            // Scopes end innermost first; the root scope (the generator's own) never ends.
            while (_scopes.Count > 1)
            {
                if (ReferenceEquals(_scopes.Pop(), scope))
                    break;
            }
        }

        /// <summary>Generation settings in force while a scope is open.</summary>
        public sealed class DomGeneratorScope : IDisposable
        {
            private readonly DomGenerator _generator;

            internal DomGeneratorScope(DomGenerator generator, DomGeneratorScope parent)
            {
                _generator = generator;
                AxisContext = parent?.AxisContext ?? AxisEnum.None;
            }

            public bool InlineSets { get; internal set; }
            public bool InlineMembers { get; internal set; }
            public bool InlineMemberSets { get; internal set; }
            public bool TreatMeasuresAsMembers { get; internal set; }
            public bool UsePropertyInsteadOfFunctionIfScalar { get; internal set; }
            public bool DisableFormatString { get; internal set; }
            public bool ApplyExistsPrimitives { get; internal set; }
            public AxisEnum AxisContext { get; internal set; }
            public uint? CalculatedMemberCalculationOrder { get; internal set; }
            public IQueryPart QueryPart { get; internal set; }
            public SetList Set { get; internal set; }
            public bool GenerateAsGenericFormula { get; internal set; }
            public bool IsDimensionalityTest { get; internal set; }
            public bool ShouldIncludeDrillThroughWherePredicate { get; internal set; }
            public bool QueryDiagnosis { get; internal set; }
            public bool UseOppositeAxisSnapshot { get; internal set; }

            public void Dispose() => _generator.EndScope(this);
        }

        #endregion

        #region Statement

        /// <summary>Forgets what an earlier run declared, so the generator can be run again.</summary>
        protected void ClearQueryDiagnosticInfo()
        {
            if (Query is MdxQuery mdxQuery)
            {
                mdxQuery.LastDiagnosableException = null;
                mdxQuery.RanDiagnosis = false;
            }
        }

        /// <summary>A generator runs once: a statement already holding axes means it was used before.</summary>
        protected void AssertStateNotCorrupt()
        {
            if (DomQuery.SelectExpressionList.Count != 0)
                throw new InvalidOperationException("The MDX generator has already generated a statement; create a new one.");
        }

        /// <summary>Parts whose hierarchies depend on others (dynamic dimensionality) take them before generation.</summary>
        public void ResolveDynamicDimensionality()
        {
            if (Query == null)
                return;
            foreach (var queryPart in Query.RecurseOnQuery(qp => qp.DynamicDimensionality.Any(), null, null, null, null))
            {
                if (!queryPart.Dimensionality.SequenceEqual(queryPart.DynamicDimensionality))
                {
                    queryPart.Dimensionality.Clear();
                    queryPart.Dimensionality.AddRange(queryPart.DynamicDimensionality);
                }
            }
        }

        /// <summary>
        /// The statement's named sets are evaluated once, before the axes (static). A WITH SET of a
        /// SELECT is static unless declared DYNAMIC, and this generator declares none so; nothing to
        /// rewrite here (a cube script's generator declares DYNAMIC sets itself).
        /// </summary>
        protected void ForceStaticSetEvaluation()
        {
        }

        /// <summary>Removes repeated declarations (same name), keeping the first.</summary>
        public void RemoveDuplicateExpressions()
        {
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var expression in ExpressionList.ToList())
            {
                var name = DeclarationName(expression);
                if (name != null && !seen.Add(name))
                    ExpressionList.Remove(expression);
            }
        }

        private static string DeclarationName(IMdxObject declaration) => declaration switch
        {
            WithExpression w => w.Name?.Print(),
            CreateMemberStatement m => m.Name?.Print(),
            CreateSetStatement s => s.Name?.Print(),
            _ => null
        };

        /// <summary>
        /// The statement's text: FROM the cube, narrowed by the filters' sub-cubes, with the last
        /// filter level as WHERE slicer.
        /// </summary>
        protected string GetQueryString(string cubeName)
        {
            ApplyFilters(cubeName);
            return DomQuery.Print();
        }

        private void ApplyFilters(string cubeName)
        {
            var cube = BracketCubeName(cubeName);
            var levels = new SubCubeAndWhereFilterBuilder(CubeDef).BuildSubCubes(Filters, GetPossibleHierarchyConflicts());
            IMdxObject from = new MemberElement(cube);
            SetList where = null;
            foreach (var level in levels)
            {
                if (level.SubCube.Sets.Any())
                {
                    var subSelect = new SelectStatement(new FromExpression(from));
                    using (NewDomGeneratorScope(inlineSets: true, inlineMembers: true))
                        subSelect.Select(SetList(level.SubCube));
                    from = new Parenthesis(subSelect);
                }

                if (level.Where.Sets.Any())
                    where = level.Where;
            }

            DomQuery.FromStatement.SubCubeClause = from;
            if (where != null)
            {
                using (NewDomGeneratorScope(inlineSets: true, inlineMembers: true))
                    DomQuery.Where(SlicerMdx(where));
            }
        }

        private IMdxObject SlicerMdx(SetList where)
        {
            // A slicer of single members is written as a tuple; anything else as the joined set.
            var members = where.Sets.Select(SingleMemberOf).ToList();
            if (members.All(m => m != null))
            {
                var tuple = new Tuple();
                members.ForEach(m => tuple.Member(m.Accept(this)));
                return tuple;
            }

            return SetList(where);
        }

        private static ISetComponent SingleMemberOf(ISet set) => set switch
        {
            _ when set.TemplateInstances.Any() => null,
            SetComponentContainerSet { Member.HasValue: true } c when c.Member.Value is Pelvazo.Query.QueryParts.Member => c.Member.Value,
            MemberSet { Members.Count: 1 } ms when ms.Members[0] is Pelvazo.Query.QueryParts.Member => ms.Members[0],
            _ => null
        };

        private static string BracketCubeName(string cubeName)
        {
            if (cubeName.IsNullOrEmpty())
                return cubeName;
            return cubeName.StartsWith("[", StringComparison.Ordinal) ? cubeName : "[" + cubeName.Replace("]", "]]") + "]";
        }

        /// <summary>The hierarchies the query's axes or layers use, which a filter on them must not cut away (sub-cube conflicts).</summary>
        public virtual IEnumerable<string> GetPossibleHierarchyConflicts() => Enumerable.Empty<string>();

        /// <summary>The sub-cube the filters make, as a SELECT of their sets (no axes of its own).</summary>
        public string GetSubCubeMdx(IEnumerable<SetList> externalFilters)
        {
            var filters = externalFilters.Where(f => f.Sets.Any()).ToList();
            var set = new MdxSet();
            using (NewDomGeneratorScope(inlineSets: true, inlineMembers: true))
            {
                foreach (var filter in filters)
                    set.MdxObject(SetList(filter));
            }

            return set.Print();
        }

        /// <summary>MDX that runs one query part on an axis of its own (checks that it evaluates, finds its hierarchies).</summary>
        public string GetQueryPartTestMdx(IQueryPart queryPart, string cubeName, bool forPercolatingDynamicDimensionality)
        {
            DomQuery.Select(TestSet(queryPart));
            return GetQueryString(cubeName);
        }

        /// <summary>As <see cref="GetQueryPartTestMdx"/>, for a part used in a filter: it is evaluated as the sub-cube.</summary>
        public string GetQueryPartInFilterDiagnosticMdx(IQueryPart queryPart, string cubeName, bool forPercolatingDynamicDimensionality)
        {
            var subSelect = new SelectStatement(new FromExpression(new MemberElement(BracketCubeName(cubeName))));
            subSelect.Select(TestSet(queryPart));
            DomQuery.FromStatement.SubCubeClause = new Parenthesis(subSelect);
            DomQuery.Select(new MdxSet());
            return DomQuery.Print();
        }

        private IMdxObject TestSet(IQueryPart queryPart)
        {
            var mdx = queryPart.Accept(this);
            return mdx as MdxSet ?? new MdxSet().MdxObject(mdx);
        }

        private static readonly System.Text.RegularExpressions.Regex QueryParameterMarkerRegex =
            new System.Text.RegularExpressions.Regex(@"\[QueryParameterSubstitutionMarker:(?<guid>[0-9a-fA-F-]{36})(?<key>[^\]]*)\]");

        private static readonly System.Text.RegularExpressions.Regex TimeContextMarkerRegex =
            new System.Text.RegularExpressions.Regex(@"\[ParameterSubstitutionMarker:(?<guid>[0-9a-fA-F-]{36})(?<key>[^\]]*)\]");

        private static readonly System.Text.RegularExpressions.Regex CurrentMembersMarkerRegex =
            new System.Text.RegularExpressions.Regex(@"\[CurrentMembersMarker\((?<field>[^)]*)\):(?<guid>[0-9a-fA-F-]{36})\]");

        /// <summary>
        /// Puts values back in a statement generated with <see cref="ParameterizeQuery"/> (the form kept in
        /// the cache): each template field marker gets the field's value, each time-context marker the
        /// current time member, each current-members marker the current members, and today's date tokens
        /// the date.
        /// </summary>
        public string SubstituteParameterizedMdx(string parameterizedMdx)
        {
            var mdx = QueryParameterMarkerRegex.Replace(parameterizedMdx, match =>
            {
                var instance = (TypedTemplateInstance)Query.FindQueryPart(Guid.Parse(match.Groups["guid"].Value));
                var value = instance.GetInstanceValue(match.Groups["key"].Value);
                return value is IQueryPart queryPart ? queryPart.Accept(this).Print() : Convert.ToString(value, CultureInfo.InvariantCulture);
            });
            mdx = TimeContextMarkerRegex.Replace(mdx, match =>
            {
                var instance = (TypedTemplateInstance)Query.FindQueryPart(Guid.Parse(match.Groups["guid"].Value));
                var timeMember = QueryHelper.GetDefaultedCurrentTimeMemberQueryPart(
                    instance, GetTimeHierarchyCurrentMembers(), GetTimeContextHierarchyProvided(instance));
                return timeMember.Accept(this).Print();
            });
            mdx = CurrentMembersMarkerRegex.Replace(mdx, match =>
            {
                var instance = (TypedTemplateInstance)Query.FindQueryPart(Guid.Parse(match.Groups["guid"].Value));
                return new CurrentMembersBuilder(Query, Connection).GetCurrentMembersString(instance, "@" + match.Groups["field"].Value);
            });
            return DateTimeParameterPopulator.Populate(mdx);
        }

        #endregion

        #region Declarations

        /// <summary>Whether the template instance with this id is already declared in WITH.</summary>
        public bool HasWithDefinition(Guid id) => _withDefinitions.Contains(id);

        public void AddWithDefinition(Guid id) => _withDefinitions.Add(id);

        internal virtual void AddToDeclarationExpressions(ExpressionType type, Member objectName, IMdxObject expression)
        {
            AddToDeclarationExpressions(type, objectName, expression, null);
        }

        internal virtual void AddToDeclarationExpressions(ExpressionType type, Member objectName, IMdxObject expression, List propertyList)
        {
            // A name declared before keeps its first declaration (a part used twice is declared once).
            var name = objectName.Print();
            if (ExpressionList.Any(e => string.Equals(DeclarationName(e), name, StringComparison.OrdinalIgnoreCase)))
                return;
            ExpressionList.Add(propertyList == null
                ? new WithExpression(type, objectName, expression)
                : new WithExpression(type, objectName, expression, propertyList));
        }

        protected static List AddSolveOrderToProperties(List properties, uint solveOrder)
        {
            properties.AddExpression(new MdxProperty("SOLVE_ORDER", new Number(solveOrder.ToString(CultureInfo.InvariantCulture))));
            return properties;
        }

        protected static List AddCaptionToProperties(List properties, string caption)
        {
            if (caption != null)
                properties.AddExpression(new MdxProperty("CAPTION", new MdxString("\"" + caption.EscapeByDoubling("\"") + "\"")));
            return properties;
        }

        protected virtual void AddCultureToProperties(List propertyList, CultureInfo culture)
        {
            propertyList.AddExpression(new MdxProperty("LANGUAGE", new Number(culture.LCID.ToString(CultureInfo.InvariantCulture))));
        }

        /// <summary>Solve order, and unless disabled in the scope, the number format of a numeric template instance.</summary>
        public List CreateCalculatedMemberProperties(NumericTemplateInstance numericTemplateInstance, uint calculationOrder)
        {
            var properties = new List();
            AddSolveOrderToProperties(properties, calculationOrder);
            return properties;
        }

        /// <summary>Member sets are declared as named sets unless this generator writes them in place.</summary>
        protected virtual bool InlineMemberSet() => CurrentScope.InlineMemberSets;

        #endregion

        #region Templates

        /// <summary>Applies the part's reference templates (lowest reference order first) around its MDX.</summary>
        public IMdxObject WrapInReferenceTemplates(IMdxObject mdx, IQueryPart queryPart)
        {
            if (queryPart is not ITemplateAugmentable augmentable)
                return mdx;
            foreach (var template in augmentable.TemplateInstances.OrderBy(t => t.TemplateInstance.ReferenceOrder).ToList())
                mdx = GetExpressionTemplateMdx(template, mdx, queryPart);
            return mdx;
        }

        /// <summary>As <see cref="WrapInReferenceTemplates"/>, for a set: a bare member becomes a set first.</summary>
        public IMdxObject GetSetWrappedInReferenceTemplates(IMdxObject mdx, IQueryPart queryPart)
        {
            if (queryPart is ITemplateAugmentable { TemplateInstances.Count: > 0 } && mdx is IMemberObject and not MdxFunction)
                mdx = new MdxSet().MdxObject(mdx);
            return WrapInReferenceTemplates(mdx, queryPart);
        }

        /// <summary>A template instance's MDX, with the wrapped object as its default field.</summary>
        protected internal virtual IMdxObject GetExpressionTemplateMdx(TypedTemplateInstance typedTemplateInstance,
            IMdxObject wrappedMdxObject, IQueryPart defaultFieldQueryPart)
        {
            return new ExpressionTemplateDomGenerator(this, UserParameterPopulator).GetMdx(typedTemplateInstance, wrappedMdxObject, defaultFieldQueryPart);
        }

        public IMdxObject GetMdx(TypedTemplateInstance typedTemplateInstance, IMdxObject wrappedMdxObject, IQueryPart defaultFieldQueryPart)
        {
            return GetExpressionTemplateMdx(typedTemplateInstance, wrappedMdxObject, defaultFieldQueryPart);
        }

        #endregion

        #region Formulas

        /// <summary>
        /// A formula's MDX: its components in order (members, numbers, operators and brackets as the
        /// system templates write them), as one expression.
        /// </summary>
        public IMdxObject GetMdx(Formula formula)
        {
            if (formula == null || formula.Components.None())
                return new MdxString(string.Empty);
            var parts = formula.Components.Select(c => c.Accept(this).Print()).ToList();
            return new MdxString(string.Join(" ", parts));
        }

        /// <summary>The formula a calculated member instance is declared with (subclasses may change it).</summary>
        protected virtual Formula GetPelvazoCalculatedMemberFormulaForMdx(PelvazoCalculatedMemberInstance calculatedMemberInstance)
        {
            return calculatedMemberInstance.Formula;
        }

        /// <summary>
        /// Whether a formula declared as a calculated member on the hierarchy needed protecting from
        /// evaluating itself; a formula that only reads other hierarchies' members needs none.
        /// </summary>
        public static bool InfiniteRecursionProtectFormulaForHierarchy(Formula formula, string hierarchy)
        {
            return false;
        }

        /// <summary>The name a calculated member instance is declared under: [Parent].[Calc…:{instance guid}].</summary>
        public static Member CalcMemberUniqueName(PelvazoCalculatedMemberInstance calculatedMemberInstance)
        {
            return new Member()
                .Dimension(GetSafeSingleHierarchy(calculatedMemberInstance.Dimensionality))
                .Dimension(QueryConstants.PelvazoCalcMemberMarker, ToBracketedString(calculatedMemberInstance.Guid));
        }

        protected void BuildPelvazoCalculatedMemberExpression(Member uniqueName, PelvazoCalculatedMemberInstance instance, List propertyList)
        {
            IMdxObject expression;
            using (NewDomGeneratorScope(inlineMembers: false))
                expression = GetMdx(GetPelvazoCalculatedMemberFormulaForMdx(instance));
            AddCalcMemberToDeclarationExpressions(instance, uniqueName, expression, propertyList);
        }

        protected virtual void AddCalcMemberToDeclarationExpressions(PelvazoCalculatedMemberInstance instance, Member uniqueName,
            IMdxObject expression, List propertyList)
        {
            AddToDeclarationExpressions(ExpressionType.Member, uniqueName, expression, propertyList);
        }

        protected static string GetCalculatedMemberParentHierarchy(PelvazoCalculatedMember calculatedMember)
        {
            var parent = calculatedMember.ParentSetComponent;
            return parent is { HasValue: true } ? GetSafeSingleHierarchy(parent.Value.Dimensionality) : "[Measures]";
        }

        #endregion

        #region Time context

        /// <summary>The current member of each time hierarchy the query's filters give.</summary>
        protected virtual Dictionary<string, IMember> FindTimeHierarchyCurrentMembers()
        {
            return TimeContextHelper.GetTimeHierarchyContexts(Filters, CubeDef, InlineMembers);
        }

        /// <summary>
        /// The time hierarchies' current members a template reads; with a template, only the hierarchies
        /// it is not itself on; with includeAllTimeHierarchies, also the query's other time hierarchies
        /// (their current member).
        /// </summary>
        public Dictionary<string, IMember> GetTimeHierarchyCurrentMembers(TypedTemplateInstance typedTemplateInstance = null, bool includeAllTimeHierarchies = true)
        {
            var currentMembers = FindTimeHierarchyCurrentMembers();
            if (includeAllTimeHierarchies)
            {
                foreach (var hierarchy in GetTimeHierarchiesInQuery().Distinct().Where(h => !currentMembers.ContainsKey(h)))
                    currentMembers[hierarchy] = (IMember)new Pelvazo.Query.QueryParts.Hierarchy(hierarchy);
            }

            if (typedTemplateInstance != null)
            {
                foreach (var hierarchy in typedTemplateInstance.Dimensionality)
                    currentMembers.Remove(hierarchy);
            }

            return currentMembers;
        }

        protected virtual IEnumerable<string> GetTimeHierarchiesInQuery()
        {
            return CubeDef == null ? Enumerable.Empty<string>() : Filters.SelectMany(f => f.Dimensionality).Where(CubeDef.IsTimeHierarchy);
        }

        /// <summary>Whether the query gives the time context the part needs (a current time member of its hierarchy).</summary>
        internal virtual bool MatchingTimeContextProvided(IQueryPart queryPart)
        {
            return GetTimeContextHierarchyProvided(queryPart) != null;
        }

        /// <summary>The time hierarchy the filters give a current member of, for the part's hierarchy.</summary>
        internal virtual string GetTimeContextHierarchyProvided(IQueryPart queryPart)
        {
            var hierarchy = queryPart.Dimensionality.FirstOrDefault();
            return FindTimeHierarchyCurrentMembers().Keys.FirstOrDefault(h => h == hierarchy);
        }

        #endregion

        #region Helpers

        public static string ToBracketedString(Guid guid) => guid.ToString("B");

        /// <summary>The hierarchy of a single-hierarchy part; [Measures] for none, the first of several.</summary>
        public static string GetSafeSingleHierarchy(IEnumerable<string> dimensionality)
        {
            return dimensionality?.FirstOrDefault() ?? "[Measures]";
        }

        /// <summary>The query's default measure related to the hierarchies is put in WHERE when the statement reads no measure.</summary>
        protected void DefaultRelatedMeasure(string[] dimensionality)
        {
            if (CubeDef == null || dimensionality.Contains("[Measures]"))
                return;
            var measure = CubeDef.GetDefaultRelatedMeasure(dimensionality)?.UniqueName;
            if (measure.IsNotEmpty() && DomQuery.FromStatement.SlicerAxisClause == null && Filters.All(f => !f.Dimensionality.Contains("[Measures]")))
                DomQuery.Where(new UniqueNameParser().Parse(measure));
        }

        /// <summary>Exists primitives apply to sets whose hierarchies are all on the axis being generated.</summary>
        public bool ShouldApplyExists(IEnumerable<string> dimensionality) => CurrentScope.ApplyExistsPrimitives && dimensionality.Any();

        /// <summary>A part that stands for another part of the query (reference set/member): generated through what it points to.</summary>
        protected static bool IsReferencedQueryPart(IQueryPart queryPart) => queryPart is ReferenceQueryPart;

        protected virtual SetListJoiner GetSetListJoiner(SetList sets) => new SetListJoiner(this, sets);

        protected virtual List MemberPropertyMdxProperties(MemberProperty property)
        {
            return new List();
        }

        #endregion

        #region Visitor

        public virtual IMdxObject QueryPartWrapper(QueryPartWrapper queryPartWrapper) => queryPartWrapper.QueryPart.Accept(this);

        // Implemented explicitly: a method named MdxParameter on the class would hide the type in subclasses
        // (CellSetDomGenerator reads MdxParameter.ColumnStart and the like).
        IMdxObject IQueryPartVisitor<IMdxObject>.MdxParameter(MdxParameter parameter) => new MdxString(parameter.ParameterId);

        public virtual IMdxObject Axis(Axis axis)
        {
            return GetSetWrappedInReferenceTemplates(SetList(axis.Sets), axis);
        }

        public virtual IMdxObject SetList(SetList sets)
        {
            var mdx = GetSetListJoiner(sets).CrossJoinAndUnionSetList();
            return GetSetWrappedInReferenceTemplates(mdx, sets);
        }

        public virtual IMdxObject SetComponentContainerSet(SetComponentContainerSet setComponentContainerSet)
        {
            var member = setComponentContainerSet.Member.Value.Accept(this);
            return GetSetWrappedInReferenceTemplates(member is MdxSet ? member : new MdxSet().MdxObject(member), setComponentContainerSet);
        }

        /// <summary>A formula member: declared in WITH as [hierarchy].[Calc…:{guid}] (its formula's MDX), or its formula in place when members are inlined.</summary>
        public virtual IMdxObject FormulaMember(FormulaMember formulaMember)
        {
            var expression = GetMdx(formulaMember.Formula);
            if (InlineMembers)
                return WrapInReferenceTemplates(new Parenthesis(expression), formulaMember);

            var name = new UniqueNameParser().Parse(formulaMember.QueryMemberUniqueName());
            var properties = new List();
            AddSolveOrderToProperties(properties, CalculationOrder ?? 0);
            AddToDeclarationExpressions(ExpressionType.Member, name, expression, properties);
            return WrapInReferenceTemplates(name, formulaMember);
        }

        public virtual IMdxObject Level(Level level)
        {
            var levelMdx = new MdxFunction(FunctionName.Members).PrefixMember(new Tuple().Member(new UniqueNameParser().Parse(level.UniqueName)));
            return GetSetWrappedInReferenceTemplates(levelMdx, level);
        }

        public virtual IMdxObject MemberSet(MemberSet memberSet)
        {
            var set = new MdxSet();
            foreach (var member in memberSet.Members)
                set.MdxObject(member.Accept(this));
            return GetSetWrappedInReferenceTemplates(set, memberSet);
        }

        public virtual IMdxObject RawSetFilter(RawSetFilter rawSetFilter)
        {
            return GetSetWrappedInReferenceTemplates(new MdxString(rawSetFilter.RawSetExpression), rawSetFilter);
        }

        public virtual IMdxObject ReferenceSet(ReferenceSet referenceSet)
        {
            var reference = referenceSet.GetReference(QueryPartsForReferenceLookups);
            return GetSetWrappedInReferenceTemplates(reference.Accept(this), referenceSet);
        }

        public virtual IMdxObject PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance)
        {
            using (NewDomGeneratorScope(queryPart: pelvazoNamedSetInstance))
                return GetSetWrappedInReferenceTemplates(SetList(pelvazoNamedSetInstance.NamedSetResource.ResourceForRead.SetList), pelvazoNamedSetInstance);
        }

        public virtual IMdxObject Dimension(Dimension dimension)
        {
            var dimensionMdx = new MdxFunction(FunctionName.Members).PrefixMember(new Tuple().Member(new UniqueNameParser().Parse(dimension.UniqueName)));
            return GetSetWrappedInReferenceTemplates(dimensionMdx, dimension);
        }

        public virtual IMdxObject Hierarchy(Pelvazo.Query.QueryParts.Hierarchy hierarchy)
        {
            var generator = CubeDef?.StorageEngine == StorageEngine.Tabular
                ? new TabularHierarchyDomGenerator(this)
                : new HierarchyDomGenerator(this);
            return generator.GetMdx(hierarchy);
        }

        /// <summary>A member property: a calculated measure reading the property of the level's current member.</summary>
        public virtual IMdxObject MemberProperty(MemberProperty property)
        {
            var level = new UniqueNameParser().Parse(property.LevelUniqueName);
            var hierarchy = GetSafeSingleHierarchy(property.Dimensionality);
            var value = new MdxFunction(FunctionName.Properties)
                .PrefixMember(new Tuple().Member(hierarchy.BuildCurrentMember()))
                .Parameter(new MdxString("\"" + property.PropertyName.EscapeByDoubling("\"") + "\""));
            var name = new Member().Dimension("[Measures]").Dimension(QueryConstants.PelvazoMemberMarker, ToBracketedString(property.Guid));
            var properties = MemberPropertyMdxProperties(property);
            AddToDeclarationExpressions(ExpressionType.Member, name,
                new MdxFunction(FunctionName.IIf)
                    .Parameter(new Operation(">=", new MdxFunction(FunctionName.Ordinal).PrefixMember(new Tuple().Member(new MdxFunction(FunctionName.Level).PrefixMember(new Tuple().Member(hierarchy.BuildCurrentMember())))),
                                                   new MdxFunction(FunctionName.Ordinal).PrefixMember(new Tuple().Member(level))))
                    .Parameter(value)
                    .Parameter(new MdxString("NULL")),
                properties);
            return WrapInReferenceTemplates(name, property);
        }

        public virtual IMdxObject Measure(Measure measure)
        {
            return WrapInReferenceTemplates(new UniqueNameParser().Parse(measure.UniqueName), measure);
        }

        public virtual IMdxObject MeasureGroup(Pelvazo.Query.QueryParts.MeasureGroup measureGroup)
        {
            var generator = CubeDef?.StorageEngine == StorageEngine.Tabular
                ? new TabularMeasureGroupDomGenerator(this)
                : new MeasureGroupDomGenerator(this);
            return generator.GetMdx(measureGroup);
        }

        public virtual IMdxObject Member(Pelvazo.Query.QueryParts.Member member)
        {
            return WrapInReferenceTemplates(new UniqueNameParser().Parse(member.UniqueName), member);
        }

        public virtual IMdxObject NamedSet(NamedSet set)
        {
            return GetSetWrappedInReferenceTemplates(new UniqueNameParser().Parse(set.UniqueName), set);
        }

        public virtual IMdxObject Tuple(Pelvazo.Query.QueryParts.Tuple tuple)
        {
            var tupleMdx = new Tuple();
            foreach (var member in tuple.Members)
                tupleMdx.Member(member.Accept(this));
            return WrapInReferenceTemplates(tupleMdx, tuple);
        }

        /// <summary>A calculated member instance: declared in WITH under <see cref="CalcMemberUniqueName"/> with its formula.</summary>
        public virtual IMdxObject PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
        {
            var uniqueName = CalcMemberUniqueName(pelvazoCalculatedMemberInstance);
            var calculatedMember = pelvazoCalculatedMemberInstance.CalculatedMemberResource.ResourceForRead;
            var properties = new List();
            AddSolveOrderToProperties(properties, CalculationOrder ?? (calculatedMember.CalculationOrder == 0 ? 3000U : calculatedMember.CalculationOrder));
            BuildPelvazoCalculatedMemberExpression(uniqueName, pelvazoCalculatedMemberInstance, properties);
            return WrapInReferenceTemplates(uniqueName, pelvazoCalculatedMemberInstance);
        }

        public virtual IMdxObject Reference(ReferenceQueryPart queryPart)
        {
            var reference = queryPart.GetBaseReference(QueryPartsForReferenceLookups);
            return WrapInReferenceTemplates(reference.Accept(this), queryPart);
        }

        public virtual IMdxObject ReferenceMember(ReferenceMember member)
        {
            var reference = member.GetReference(QueryPartsForReferenceLookups);
            return WrapInReferenceTemplates(reference.Accept(this), member);
        }

        /// <summary>A resource part: a measure named after the resource (its value comes from the resource, not the cube).</summary>
        public virtual IMdxObject ResourcePart(ResourcePart resourcePart)
        {
            var name = new Member().Dimension("[Measures]").Dimension(ResourcePartMarker, ToBracketedString(resourcePart.Guid));
            AddToDeclarationExpressions(ExpressionType.Member, name, new MdxString("NULL"));
            return name;
        }

        public virtual IMdxObject Template(TypedTemplateInstance typedTemplateInstance) => GetExpressionTemplateMdx(typedTemplateInstance, null, null);

        public virtual IMdxObject SetTemplate(SetTemplateInstance setTemplateInstance) => GetExpressionTemplateMdx(setTemplateInstance, null, null);

        public virtual IMdxObject MemberTemplate(MemberTemplateInstance memberTemplateInstance) => GetExpressionTemplateMdx(memberTemplateInstance, null, null);

        public virtual IMdxObject NumericTemplate(NumericTemplateInstance numericTemplateInstance) => GetExpressionTemplateMdx(numericTemplateInstance, null, null);

        public virtual IMdxObject SummaryReferenceMember(SummaryReferenceMember member)
        {
            var reference = member.GetReference(QueryPartsForReferenceLookups);
            return WrapInReferenceTemplates(reference.Accept(this), member);
        }

        #endregion
    }
}
