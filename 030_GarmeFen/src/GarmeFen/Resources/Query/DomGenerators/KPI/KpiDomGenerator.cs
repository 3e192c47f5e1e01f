/*
 * Builds the MDX text for a KPI query. GetMdx is the entry point, and its steps run in a fixed
 * order. First it turns the time members found in the sub-cube filters into a shared time filter
 * (_timeFilter). Next it declares one calculated measure per pin, and each measure's formula is
 * cross-multiplied by that filter. KpiPin caches the Actual, Target and Anchor values in fields,
 * and the rollup, trend and history members read those fields later. Last, the declarations are
 * selected, the optional scorecard layers axis is added, and the KPI name is written as a comment
 * after the leading WITH.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using ExpressionType = Pelvazo.Mdx.MdxClass.ExpressionType;
using IMdxObject = Pelvazo.Mdx.MdxClass.IMdxObject;
using IMemberObject = Pelvazo.Mdx.MdxClass.IMemberObject;
using List = Pelvazo.Mdx.MdxClass.List;
using Member = Pelvazo.Mdx.MdxClass.Member;
using MemberSet = Pelvazo.Query.QueryParts.MemberSet;
using MdxPrinter = Pelvazo.Mdx.MdxClass.MdxPrinter;
using MdxSet = Pelvazo.Mdx.MdxClass.MdxSet;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace GarmeFen.Resources.Query.DomGenerators.KPI
{
	public class KpiDomGenerator : DomGenerator
	{
		#region Fields

		/// <summary>
		/// Pin role flags from the caller. They decide which optional members GetMdx emits and
		/// whether per-pin time members are added.
		/// </summary>
		private KpiComponents _components;
		/// <summary>
		/// Holds the value of the last Actual pin that KpiPin generated. It stays null until then,
		/// and rollup, trend and history return null while it is null.
		/// </summary>
		private Tuple _actual;
		private Tuple _target;
		private Tuple _anchor;
		/// <summary>
		/// Assigned by GetRollupMdx. Nothing shown here reads it.
		/// </summary>
		private FormulaMember _rollup;
		/// <summary>
		/// Built by InjectTimeFilterIntoPins. While it is null, CrossMultiplyByFilter leaves pin
		/// formulas unchanged.
		/// </summary>
		private SetList _timeFilter;
		private KpiQuery _kpiQuery;
		private readonly ICubeConnectionInfo _connection;
		/// <summary>
		/// Marks the InternalFormulaMarker of the history member built by GetHistoryMdx.
		/// </summary>
		internal const string HistoryMarker = "History";

		#endregion

		// The query's constructor (KpiQuery.CreateDomGenerator); the cube definition comes from the connection.
		public KpiDomGenerator(ICubeConnectionInfo connection, KpiQuery kpiQuery, KpiComponents components)
			: base(CubeDefinitionFactory.GetCubeDef(connection), kpiQuery, connection)
		{
			_connection = connection;
			_kpiQuery = kpiQuery;
			_components = components;
		}

		#region Properties

		/// <inheritdoc/>
		protected internal override IMdxQuery Query
		{
			get
			{
				return _kpiQuery;
			}

			set
			{
				// The cast throws InvalidCastException for any query that is not a KpiQuery.
				_kpiQuery = (KpiQuery) value;
			}
		}

		#endregion

		#region Methods
		protected override Dictionary<string, IMember> FindTimeHierarchyCurrentMembers()
		{
			return TimeContextHelper.GetTimeHierarchyContexts(Filters, CubeDef, true);
		}

		/// <summary>
		/// Outside boundary templates, any current time member in the filters counts as a matching
		/// context. Boundary templates and their descendants keep the base rule.
		/// </summary>
		internal override bool MatchingTimeContextProvided(IQueryPart queryPart)
		{
			if (!QueryPartTraversal.GetAncestryWithSelf(Query, queryPart)
				.Any(q => QueryPart.IsBoundaryTemplate(q)))
			{
				return (GetTimeContextHierarchyProvided(queryPart) != null);
			}

			return base.MatchingTimeContextProvided(queryPart);
		}

		internal override string GetTimeContextHierarchyProvided(IQueryPart queryPart)
		{
			if (!QueryPartTraversal.GetAncestryWithSelf(Query, queryPart)
				.Any(q => QueryPart.IsBoundaryTemplate(q)))
			{
				// Returns the first time hierarchy that has a current member in the filters, or
				// null when there is none.
				return GetTimeHierarchyCurrentMembers(null, false).Keys.FirstOrDefault();
			}

			return base.GetTimeContextHierarchyProvided(queryPart);
		}

		public override IEnumerable<string> GetPossibleHierarchyConflicts()
		{
			// Used by InjectTimeFilterIntoPins as the hierarchies that sub-cube building must
			// account for.
			return ((KpiQuery) Query).Layers.Dimensionality
				.Append("[Measures]");
		}

		protected internal override IEnumerable<SetList> Filters
		{
			get
			{
				// External filters come first, then the query's own filters.
				return ExternalFilters.Append(_kpiQuery.Filters);
			}
		}

		private static bool DoNotRecurseOnTimeDimensionality(IQueryPart queryPart, ICubeDefinition cubeDef)
		{
			// Used as the stop predicate in traversals, so they collect a time member or set
			// without descending into it.
			return queryPart.IsTimeMemberOrSet(cubeDef);
		}

		public string GetMdx(string cubeName, string kpiName)
		{
			ClearQueryDiagnosticInfo();
			AssertStateNotCorrupt();
			ResolveDynamicDimensionality();
			// Must run before the pins, because CrossMultiplyByFilter reads _timeFilter.
			InjectTimeFilterIntoPins();
			MdxSet calculations = new MdxSet();
			// Pins are generated first because KpiPin fills _actual, _target and _anchor, which
			// the rollup, trend and history steps below depend on.
			calculations.Merge(GetPinsMdx(_components.HasFlag(KpiComponents.Variance)));
			if (DeferAnchorGeneration)
			{
				GetBoundariesMdx().Safe(calculations.Merge);
				GetAnchorPinMdx().Safe(calculations.Merge);
			}
			else
			{
				GetAnchorPinMdx().Safe(calculations.Merge);
				GetBoundariesMdx().Safe(calculations.Merge);
			}
			if (_components.HasFlag(KpiComponents.IsScorecard))
			{
				GetRollupMdx().Safe(calculations.Member);
			}
			if (_components.HasFlag(KpiComponents.Trend))
			{
				GetTrendValueMdx().Safe(calculations.Member);
			}
			if (_components.HasFlag(KpiComponents.History))
			{
				GetHistoryMdx().Safe(calculations.Member);
			}
			DomQuery.Select(calculations);

			if (_components.HasFlag(KpiComponents.IsScorecard))
			{
				// Only scorecards get a second selected set, made of the layers plus a totals row.
				GetLayersMdx().Safe(l => DomQuery.Select(l));
			}

			DomQuery.From(cubeName);
			// Requests only the number-formatting cell properties listed in
			// NumberFormattingProperties.
			DomQuery.FromStatement.CellPropertyList = new PropertyListDomGenerator(NumberFormattingProperties)
				.GetMdx(Enumerable.Empty<string>());

			return InjectKpiNameIntoQuery(GetQueryString(cubeName), kpiName);
		}

		private bool DeferAnchorGeneration
		{
			get
			{
				// False when no anchor pin exists. SingleOrDefault throws if more than one pin has
				// the Anchor type.
				return _kpiQuery.Pins.Where(pin => pin.Type == PinType.Anchor)
					.Select(anchor => anchor.GetIsAutoGeneratedAnchor())
					.SingleOrDefault();
			}
		}

		private static string InjectKpiNameIntoQuery(string mdx, string kpiName)
		{
			// A null or empty name leaves the MDX unchanged.
			if (kpiName.IsNullOrEmpty())
				return mdx;
			// Line breaks become spaces so the whole name stays inside the single-line // comment.
			string commentSafeName = kpiName.Replace("\r", " ").Replace("\n", " ");
			// Matches "with" at the very start in any case, plus the whitespace after it. For
			// example, "with\n member x" with name "Sales" becomes "WITH //Sales\nmember x". Text
			// that does not start with "with" is returned as is.
			Regex with = new Regex(@"\Awith\s*\n?", RegexOptions.Compiled | RegexOptions.IgnoreCase);
			return with.Replace(mdx, "WITH //" + commentSafeName + "\n");
		}

		private void InjectTimeFilterIntoPins()
		{
			SubCubeAndWhereFilterBuilder subCubeAndWhereFilterBuilder = new SubCubeAndWhereFilterBuilder(CubeDef)
			{
				EnforceSubCubeFiltering = true
			};
			// Sub-cube filtering is enforced, so every filter is turned into a sub-cube from which
			// time parts can be gathered.
			IReadOnlyList<CubeLevel> subCubes = subCubeAndWhereFilterBuilder.BuildSubCubes(Filters, GetPossibleHierarchyConflicts());

			List<IQueryPart> timeQueryParts = new List<IQueryPart>();
			foreach (SetList subCube in subCubes.Select(s => s.SubCube))
			{
				bool foundTimeHierarchy;
				// Collects the time members and sets in each sub-cube. A part is skipped when an
				// earlier collected part already has the same first hierarchy.
				timeQueryParts.AddRange(subCube.RecurseOnQuery(qp => KpiDomGeneratorHelper.IsTimeMemberOrSet(qp, CubeDef), null, null, null,
						qp => DoNotRecurseOnTimeDimensionality(qp, CubeDef), out foundTimeHierarchy)
					.Where(qp => timeQueryParts.None(tqp => qp.Dimensionality.First() == tqp.Dimensionality.First())));
			}

			_timeFilter = new SetList();
			IDictionary<string, IMember> currentTimeMembers = GetTimeHierarchyCurrentMembers(null, false);

			// A concrete current member from the filters replaces any collected part on its
			// hierarchy. Entries whose current value is a whole Hierarchy are not used as
			// replacements.
			timeQueryParts.RemoveAll(qp => currentTimeMembers.ContainsKey(qp.Dimensionality.Single()) &&!(currentTimeMembers[qp.Dimensionality.Single()] is Hierarchy));
			timeQueryParts.AddRange(currentTimeMembers.Values.Where(qp => !(qp is Hierarchy)).Cast<IQueryPart>());
// ReSharper disable once LoopCanConvertToQuery
			foreach (IQueryPart queryPart in timeQueryParts.Select(qp => qp.Clone()))
			{
				QueryPart.UpdateGuids(new[] { queryPart });
				// Each part is converted to an ISet for the filter list. Template instances become
				// sets, and set components are wrapped in a container set.
				if (queryPart is NumericTemplateInstance ntiPart)
				{
					_timeFilter.Sets.Add(ntiPart.ToSet());
				}
				else if (queryPart is ISetComponent setComponent)
				{
					_timeFilter.Sets.Add(new SetComponentContainerSet(setComponent));
				}
				else if (queryPart is ISet set)
				{
					_timeFilter.Sets.Add(set);
				}
				// Marks nested non-primitive sets, member template instances, and set lists
				// holding any non-primitive set as implicitly referenced.
				queryPart.RecurseOnQuery(qp => qp is ISet && !(qp is IPrimitiveSet) || qp is SetList || qp is MemberTemplateInstance, null, null, null, null, out bool _).ForEach(qp =>
					{
						if (qp is SetList setList)
						{
							qp.ImplicitlyReferenced = !setList.Sets.All(s => s is IPrimitiveSet);
						}
						else
						{
							qp.ImplicitlyReferenced = true;
						}
					});
			}
		}

		private MdxSet GetPinsMdx(bool includeVariance)
		{
			// Looks up the Actual pin. When the Variance component is requested, a Variance pin
			// that references it is appended to the query's pins.
			KpiPinTemplateInstance anchorPin = _kpiQuery.Pins.FirstOrDefault(pin => pin.Type == PinType.Actual);
			if (includeVariance && anchorPin != null)
			{
				KpiPinTemplateInstance varianceFormula = (KpiPinTemplateInstance) TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Variance);

				varianceFormula.Type = PinType.Variance;
				varianceFormula.SetInstanceValue("@Actual", new ReferencePin(anchorPin));

				_kpiQuery.Pins.Add(varianceFormula);
			}
			List<IMdxObject> mdxObjects = new List<IMdxObject>();
			// Anchor pins are left out here because GetAnchorPinMdx emits them separately.
			var filteredPins = _kpiQuery.Pins.Where(pin => pin.Type != PinType.Anchor);
			// PercentOfPrevious and Variance pins go first. GetTemplatePinMdx sets
			// ReferenceRequiresShowPrevious on the pins they reference, and that flag must be set
			// before those pins reach KpiPin and decide whether to emit a previous member.
			mdxObjects.AddRange(GetPinsSubSetMdx(
				filteredPins.Where(pin => pin.TemplateInstance.TemplateResource.ResourceForRead.Id == SystemResources.PercentOfPrevious || pin.TemplateInstance.TemplateResource.ResourceForRead.Id == SystemResources.Variance)));
			mdxObjects.AddRange(GetPinsSubSetMdx(
				filteredPins.Where(pin => !(pin.TemplateInstance.TemplateResource.ResourceForRead.Id == SystemResources.PercentOfPrevious) && !(pin.TemplateInstance.TemplateResource.ResourceForRead.Id == SystemResources.Variance))));

			MdxSet pinSet = new MdxSet();
			mdxObjects.ForEach(mdxObject => pinSet.MdxObject(mdxObject));

			return pinSet;
		}

		private MdxSet GetAnchorPinMdx()
		{
			// Returns null when the query has no anchor pin.
			KpiPinTemplateInstance anchorPin = _kpiQuery.Pins.FirstOrDefault(pin => pin.Type == PinType.Anchor);

			if (anchorPin == null)
				return null;

			return new MdxSet().MdxObject(KpiPin(anchorPin));
		}


		private IEnumerable<IMdxObject> GetPinsSubSetMdx(IEnumerable<KpiPinTemplateInstance> pins)
		{
			// Pins whose value could not be built return null from KpiPin and are dropped.
			return pins.Select(KpiPin).NotNull().ToList();
		}

		private string GetPreviousPinName(KpiPinTemplateInstance pin)
		{
			return "Previous " + GetPinName(pin);
		}

		private string GetReferenceOnlyPreviousPinName(KpiPinTemplateInstance pin)
		{
			return "ReferenceOnlyPrevious " + GetPinName(pin);
		}

		private string GetPinName(KpiPinTemplateInstance pin)
		{
			// For Other pins, the name uses the pin's index among Other pins. For example, the
			// second Other pin with GUID G is named "Other 1:{G}", while an Actual pin is named
			// "Actual:{G}".
			int efvIndex = _kpiQuery.Pins.Where(othersPin => othersPin.Type == PinType.Other)
				.IndexOf(othersPin => othersPin.Guid == pin.Guid);
			return
				(pin.Type == PinType.Other ? string.Format("{0} {1}", pin.Type, efvIndex.ToPlainString()) : pin.Type.ToString()) +
				":{" + pin.Guid + "}";
		}

		private void CachePinsForTrendAndRollup(PinType pinType, Tuple pinValue)
		{
			// If several pins share a type, the last one generated wins. Variance and Other are
			// not cached, and any other unknown type throws.
			switch (pinType)
			{
				case PinType.Actual:
					_actual = pinValue;
					break;
				case PinType.Target:
					_target = pinValue;
					break;
				case PinType.Anchor:
					_anchor = pinValue;
					break;
				case PinType.Variance:
				case PinType.Other:
					break;
				default:
					throw new InvalidOperationException(string.Format("Unknown pin type: {0}", pinType));
			}
		}

		private ISetComponent CreatePreviousTuple(ISetComponent current, PreviousType previousType, int lag,
			out bool foundTimeHierarchy)
		{
			// The clone is handed to CreatePreviousContainer's traversal callbacks with the given
			// lag and previous type, so the original value is left untouched. foundTimeHierarchy
			// reports whether the traversal met a time hierarchy.
			ISetComponent clone = current.Clone<ISetComponent>();
			CreatePreviousContainer createPreviousContainer = new CreatePreviousContainer(lag, previousType, CubeDef, _kpiQuery);
			clone.RecurseOnQuery(null, null, createPreviousContainer.PreTraverseProcessNode,
				createPreviousContainer.PostTraverseProcessNode, qp => DoNotRecurseOnTimeDimensionality(qp, CubeDef),
				out foundTimeHierarchy);

			return clone;
		}

		public IMdxObject KpiPin(KpiPinTemplateInstance pin)
		{
			Tuple pinValue = null;
			MdxSet setOverride;
			// Each pin is generated inside its own generator scope.
			using (NewDomGeneratorScope())
			{
				pinValue = GetPinValue(pin);

				if (pinValue == null)
				{
					// The flag is reset even when no value exists, so a stale request does not
					// carry over.
					pin.ReferenceRequiresShowPrevious = false;
					return null;
				}

				CachePinsForTrendAndRollup(pin.Type, pinValue);

				string pinName = GetPinName(pin);

				Member pinMdx = new Member()
					.Dimension("[Measures]")
					.Dimension(pinName);

				// The value is re-based onto [Measures] so that it can define a calculated
				// measure.
				pinValue.Dimensionality.Clear();
				pinValue.AddMeasuresDimensionality();
				IQueryPart needle = (IQueryPart)pin.GetInstanceValue("@Needle");
				// Pins with a needle get calculated-member properties from it, with a calculation
				// order that defaults to 3000.
				List last = needle != null
					? CreateCalculatedMemberProperties(needle as NumericTemplateInstance, CalculationOrder.GetValueOrDefault(3000u))
					: new List();

				AddToDeclarationExpressions(ExpressionType.CalculatedMember, pinMdx,
					pinValue.Accept<IMdxObject>(this), last);

				setOverride = new MdxSet().Member(pinMdx);

				// The returned set holds the pin measure, then its time-members measure (except
				// for scorecards), then any previous-period measure.
				AddTimeMembersForNonScorecard(setOverride, pinValue, pinName);

				if (ShouldShowPrevious(pin) || pin.ReferenceRequiresShowPrevious)
				{
					AddPrevious(pin, setOverride, pinValue);
				}
			}
			// Cleared after use so the request made by a PercentOfPrevious or Variance pin affects
			// only this generation.
			pin.ReferenceRequiresShowPrevious = false;

			return setOverride;
		}

		private Tuple GetPinValue(KpiPinTemplateInstance pin)
		{
			// Template pins have no needle and are handled by GetTemplatePinMdx. Needle pins are
			// handled by GetPinMdx.
			if (pin.GetInstanceValue("@Needle") == null)
				return GetTemplatePinMdx(pin);

			return GetPinMdx(pin);
		}

		private void AddPrevious(KpiPinTemplateInstance pin, MdxSet result, Tuple pinValue)
		{
			// Uses a lag of one period for the previous value.
			Tuple previous = (Tuple)CreatePreviousTuple(
				pinValue, 
				_kpiQuery.PreviousType,
				1,
				out bool foundTimeHierarchy);

			IQueryPart parsedPreviousOrNull = previous;
			string previousPinName = GetPreviousPinNameKey(pin);

			Member previousPinMdx = new Member()
				.Dimension("[Measures]")
				.Dimension(previousPinName);
			// Without a time hierarchy, no previous period can be derived. The previous measure is
			// then defined by the Null template, and no time members are added for it.
			if (foundTimeHierarchy)
			{
				AddTimeMembersForNonScorecard(result, previous, previousPinName);
			}
			else
			{
				parsedPreviousOrNull = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Null);
			}

			using (this.NewDomGeneratorScope(disableFormatString: true))
			{
				AddToDeclarationExpressions(
					ExpressionType.CalculatedMember, 
					previousPinMdx,
					parsedPreviousOrNull.Accept<IMdxObject>(this));
			}

			FormulaMember previousOverride = pin.GetInstanceValue("@Previous")
				as FormulaMember;
			// If the pin's @Previous formula member is referenced elsewhere, a clone whose formula
			// is the previous value is visited by this generator.
			if (previousOverride != null && IsReferencedQueryPart(previousOverride))
			{
				previousOverride = previousOverride.Clone<FormulaMember>();
				previousOverride.Formula.Clear();
				previousOverride.Formula.Add(
					parsedPreviousOrNull);
				previousOverride.Accept<IMdxObject>(this);
			}

			result.Member(previousPinMdx);
		}

		private string GetPreviousPinNameKey(KpiPinTemplateInstance pin)
		{
			// Pins that are not shown with a previous value still get one under a
			// "ReferenceOnlyPrevious" name when another pin needs it.
			if (!ShouldShowPrevious(pin))
			{
				return GetReferenceOnlyPreviousPinName(pin);
			}

			return GetPreviousPinName(pin);
		}

		private void AddTimeMembersForNonScorecard(MdxSet result, Tuple pinValue, string pinName)
		{
			// Scorecards do not get per-pin time-member measures.
			if (_components.HasFlag(KpiComponents.IsScorecard))
			{
				return;
			}

			Member firstMember = AddPinTimePeriod(pinValue, pinName);
			result.Member(firstMember);
		}

		private Member AddPinTimePeriod(Tuple pin, string pinName)
		{
			// Collects the time members and sets in the pin value, excluding whole hierarchies,
			// and marks their non-primitive nested sets as implicitly referenced.
			List<IQueryPart> timeDimensions = ((ISetComponent)pin)
				.RecurseOnQuery(qp => !(qp is Hierarchy) && qp
					.IsTimeMemberOrSet(CubeDef),
					null, null, null, qp => DoNotRecurseOnTimeDimensionality(qp, CubeDef), out bool _);
			timeDimensions
				.ForEach(outerQp => outerQp.RecurseOnQuery(qp => qp is ISet && !(qp is IPrimitiveSet) || qp is SetList || qp is MemberTemplateInstance, null, null, null, null, out bool _)
				.ForEach(qp =>
				{
					SetList setList = qp as SetList;
					qp.ImplicitlyReferenced = setList == null ||
					                          !setList.Sets.All(s => s is IPrimitiveSet);
				}));

			SetList timeSetList;
			// Members are wrapped in container sets so that every entry of the inline set list is
			// an ISet.
			timeSetList = new SetList(timeDimensions.Select(qp =>
			{
				ISet setPart = qp as ISet;
				if (!(qp is ISet))
				{
					setPart = new SetComponentContainerSet(
						   (IMember)qp);
				}
				return setPart;
			}))
			{ Inline = true };
			NumericTemplateInstance textPinValue;
			// With no time parts, the measure holds a single space from the Text template instead
			// of a time set.
			if (timeSetList.Sets.Any())
			{
				textPinValue = (NumericTemplateInstance)TemplateInstanceCreation
					.CreateTemplateInstance(SystemResources.PinTimeMembers);
				textPinValue.SetInstanceValue("@TimeSet", timeSetList);
			}
			else
			{
				textPinValue = (NumericTemplateInstance)TemplateInstanceCreation
					.CreateTemplateInstance(SystemResources.Text);
				textPinValue.SetInstanceValue("@Value", " ");
			}

			// To make members, they need to be on the measures axis with special query parts and calculation statements
			Member firstMember = new Member()
				.Dimension("[Measures]")
				.Dimension("Time Members of " + pinName);

			using (NewDomGeneratorScope(disableFormatString: false))
			{
				AddToDeclarationExpressions(
					ExpressionType.CalculatedMember,
					firstMember,
					textPinValue.Accept<IMdxObject>(this));
			}
			return firstMember;
		}

		private Tuple GetPinMdx(KpiPinTemplateInstance pin)
		{
			FormulaMember needlePart = (FormulaMember)pin.GetInstanceValue("@Needle");
			// The needle is placed in a [Measures] tuple and cross-multiplied by the time filter.
			// It is then wrapped by InfiniteRecursionProtectFormulaForMeasures.
			Tuple memberValue = new Tuple(needlePart);
			memberValue.AddMeasuresDimensionality();
			CrossMultiplyByFilter(memberValue, pin, "@Needle");


			return new Tuple(new FormulaMember(
				(TypedTemplateInstance)InfiniteRecursionProtectFormulaForMeasures(memberValue)));
		}

		private void CrossMultiplyByFilter(Tuple value, TypedTemplateInstance typedTemplateInstance, string key)
		{
			// Before InjectTimeFilterIntoPins runs there is no filter, and the value stays as is.
			if (_timeFilter == null)
			{
				return;
			}
			SetList formulaTimeFilter = _timeFilter.Clone<SetList>();
			// Finds the dimensions of the time parts that the value sets itself, skipping parts
			// that require a time context.
			IEnumerable<string> timeDimensions = value.RecurseOnQuery(qp => !qp.RequiresTimeContext() && qp.IsTimeMemberOrSet(CubeDef), null, null, null,
				qp => DoNotRecurseOnTimeDimensionality(qp, CubeDef) || qp.RequiresTimeContext(), out bool _)
				.SelectMany(qp => qp.Dimensionality)
				.Select(h => CubeDef.GetHierarchy(h).DimensionUniqueName)
				.Distinct();
			// Filter sets on those dimensions are dropped so the value's own time choice wins. For
			// example, if a [Date] member is in the value, a [Date] filter set is removed. When
			// nothing is removed, the shared filter is used without cloning. When something is
			// removed, the clone gets fresh GUIDs.
			if (formulaTimeFilter.Sets.RemoveAll(s => timeDimensions.Any(d => 
				d == CubeDefinitionExtensions.GetDimensionUniqueNamesForHierarchies(CubeDef, s.Dimensionality).First())) == 0)
			{
				formulaTimeFilter = _timeFilter;
			}
			else
			{
				QueryPart.UpdateGuids(new IQueryPart[] { formulaTimeFilter });
			}


			// A lone member container without template instances is appended to the tuple
			// directly. Any other remaining sets are aggregated through a static custom set into a
			// "Filter" formula member. If every set was removed, nothing is appended.
			if (formulaTimeFilter.Sets.Count == 1 && formulaTimeFilter.Sets.FirstOrDefault() is SetComponentContainerSet componentSet && componentSet.TemplateInstances.None())
			{
				// The template field named by key is replaced with a custom formula over the value
				// tuple.
				typedTemplateInstance.SetInstanceValue(key,
					new FormulaMember(
						new Formula(FormulaType.CustomFormula, value)));
				value.Members.Add(componentSet.Member.Value);
			}
			else if (formulaTimeFilter.Sets.Any())
			{
				formulaTimeFilter = new SetList(
					(ISet)formulaTimeFilter.WrapInCustomSet((LocalizableString)null).WithReferenceTemplate<SetTemplateInstance>(SystemResources.StaticSet));

				NumericTemplateInstance rollupFormula =
					(NumericTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(
						SystemResources.Aggregate);
				rollupFormula.SetInstanceValue("@Set", formulaTimeFilter);

				FormulaMember customFormulaMember = new FormulaMember(new Formula(FormulaType.CustomFormula, rollupFormula))
				{
					InternalFormulaMarker = "Filter"
				};

				if (formulaTimeFilter.Dimensionality.Any())
				{
					rollupFormula.Dimensionality.Add(
						formulaTimeFilter.Dimensionality.First(h => h != "[Measures]"));
				}

				typedTemplateInstance.SetInstanceValue(key,
					new FormulaMember(
						new Formula(FormulaType.CustomFormula, value)));
				value.Members.Add(customFormulaMember);
			}
		}

		private NumericTemplateInstance InfiniteRecursionProtectFormulaForMeasures(Tuple value)
		{
			// Puts the value into a CustomFormula template as @Formula, with position -1, and sets
			// @ParentHierarchy to [Measures].
			NumericTemplateInstance infiniteRecursionProtectFormula =
					(NumericTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(
						SystemResources.CustomFormula);
			TemplateInstanceQueryBuilder formulaQueryBuilder = new TemplateInstanceQueryBuilder(Query, infiniteRecursionProtectFormula, _connection);
			formulaQueryBuilder.InternalAddToFormula(FormulaType.CustomFormula, "@Formula", value, -1);
			formulaQueryBuilder.AssignQueryPart("@ParentHierarchy", new Hierarchy("[Measures]"));
			return infiniteRecursionProtectFormula;
		}

		private Tuple GetTemplatePinMdx(KpiPinTemplateInstance pin)
		{
			MdxPrinter pinMdxPrinter = new MdxPrinter();

			string pinName = GetPinName(pin);

			Member pinMdx = new Member()
				.Dimension("[Measures]")
				.Dimension(pinName);

			// A PercentOfPrevious pin's @ReferencePin is swapped for the unique name of the
			// referenced pin's previous measure. If that pin does not show its previous value, it
			// is flagged so that KpiPin still emits one.
			if (pin.TemplateInstance.TemplateResource.ResourceForRead
				.Id == SystemResources.PercentOfPrevious)
			{
				KpiPinTemplateInstance referencedPin =
					((ReferencePin) pin.GetInstanceValue("@ReferencePin")).GetReference(
						_kpiQuery.QueryParts);
				if (!ShouldShowPrevious(referencedPin))
				{
					referencedPin.ReferenceRequiresShowPrevious = true;
				}

				string previousName = GetPreviousPinNameKey(referencedPin);

				Member previousPinMdx = new Member()
					.Dimension("[Measures]")
					.Dimension(previousName);

				previousPinMdx.AcceptVisitor(pinMdxPrinter);

				pin.SetInstanceValue("@ReferencePin", GetTupleForPinUniqueName(pinMdxPrinter.Result));
			}
			else if (pin.TemplateInstance.TemplateResource.ResourceForRead
				.Id == SystemResources.Variance)
			{
				// A Variance pin's @Previous and @Actual are swapped for the unique names of the
				// referenced pin's previous measure and current measure.
				KpiPinTemplateInstance referencedPin =
					((ReferencePin) pin.GetInstanceValue("@Actual")).GetReference(
						_kpiQuery.QueryParts);
				if (!ShouldShowPrevious(referencedPin))
				{
					referencedPin.ReferenceRequiresShowPrevious = true;
				}

				string previousName = GetPreviousPinNameKey(referencedPin);
				Member previousPinMdx = new Member()
					.Dimension("[Measures]")
					.Dimension(previousName);

				previousPinMdx.AcceptVisitor(pinMdxPrinter);

				pin.SetInstanceValue("@Previous", GetTupleForPinUniqueName(pinMdxPrinter.Result));

				pinMdxPrinter.ResetString();
				Member referencedPinMdx = new Member()
					.Dimension("[Measures]")
					.Dimension(GetPinName(referencedPin));
				referencedPinMdx.AcceptVisitor(pinMdxPrinter);
				pin.SetInstanceValue("@Actual", GetTupleForPinUniqueName(pinMdxPrinter.Result));
			}

			AddToDeclarationExpressions(
				ExpressionType.CalculatedMember,
				pinMdx,
				pin.Accept<IMdxObject>(this));

			pinMdxPrinter.ResetString();
			pinMdx.AcceptVisitor(pinMdxPrinter);
			// Returns the declared measure by its unique name rather than by its formula.
			return GetTupleForPinUniqueName(pinMdxPrinter.Result);
		}

		private bool ShouldShowPrevious(KpiPinTemplateInstance pin)
		{
			// A previous value is shown only when the pin requests it and the Previous component
			// is enabled.
			return pin.ShowPrevious && _components.HasFlag(KpiComponents.Previous);
		}

		private static Tuple GetTupleForPinUniqueName(string uniqueNameString)
		{
			Pelvazo.Query.QueryParts.Member uniqueNameMember = new Pelvazo.Query.QueryParts.Member(uniqueNameString);
			uniqueNameMember.AddMeasuresDimensionality();
			Tuple tuple = new Tuple(uniqueNameMember);
			tuple.AddMeasuresDimensionality();
			return tuple;
		}

		private IMemberObject GetRollupMdx()
		{
			// Needs Actual and Target pins and a rollup template. A missing Anchor is passed as 0.
			if (_actual == null || _target == null || _kpiQuery.RollupTemplateResource == null)
			{
				return null;
			}
			NumericTemplateInstance rollupFormula =
				(NumericTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(
					_kpiQuery.RollupTemplateResource.Value);
			rollupFormula.SetInstanceValue("@Actual", _actual);
			rollupFormula.SetInstanceValue("@Target", _target);
			rollupFormula.SetInstanceValue("@Anchor", _anchor ?? (object)0);
			_rollup = new FormulaMember(new Formula(FormulaType.CustomFormula, rollupFormula))
			{
				InternalFormulaMarker = "Rollup"
			};
			return (IMemberObject)_rollup.Accept<IMdxObject>(this);
		}

		private MdxSet GetBoundariesMdx()
		{
			if (_kpiQuery.Boundaries.Sets.None())
			{
				return null;
			}

			// Boundaries are emitted only when their single hierarchy is [Measures]. In every
			// other case, null is returned.
			if (_kpiQuery.Boundaries.Dimensionality.IsSingular()
			    && _kpiQuery.Boundaries.Dimensionality[0] == "[Measures]")
			{
				foreach (SetTemplateInstance numericBoundaryTemplateInstance in _kpiQuery.Boundaries.Sets.Where(QueryPart.IsBoundaryTemplate))
				{
					foreach (KeyValuePair<string, ExpressionTemplateField> boundaryField in numericBoundaryTemplateInstance.Fields)
					{
						if (boundaryField.Value.FieldType == FieldType.GeneratedNumeric)
						{
							// For a generated numeric field, its value is the count of numbered
							// fields, or MaximumGeneratedFields when null. For example, "@Limit"
							// with value 3 covers "@Limit1" to "@Limit3". A non-numeric value
							// makes Convert.ToInt32 throw.
							object min = numericBoundaryTemplateInstance.GetInstanceValue(boundaryField.Key);
							int minValue = min == null ? boundaryField.Value.MaximumGeneratedFields : Convert.ToInt32(min, CultureInfo.InvariantCulture);

							for (int i = 1; i <= minValue; i++)
							{
								string fieldKey = boundaryField.Key + i.ToString();
								CrossMultiplyFieldByFilter(numericBoundaryTemplateInstance, fieldKey);
							}
						}
						else if (boundaryField.Value.FieldType == FieldType.Numeric)
						{
							CrossMultiplyFieldByFilter(numericBoundaryTemplateInstance, boundaryField.Key);
						}
					}
				}

				return new MdxSet().MdxObject(SetList(_kpiQuery.Boundaries));
			}

			return null;
		}

		private void CrossMultiplyFieldByFilter(SetTemplateInstance numericBoundaryTemplateInstance, string fieldKey)
		{
			// Only fields holding a formula member are wrapped. Other values stay as they are.
			if (numericBoundaryTemplateInstance.GetInstanceValue(fieldKey) is FormulaMember numericValue)
			{
				Tuple innerTup = new Tuple(numericValue);
				IQueryPart formulaMember = InfiniteRecursionProtectFormulaForMeasures(innerTup);

				numericBoundaryTemplateInstance.SetInstanceValue(fieldKey, new FormulaMember(FormulaType.CustomFormula, formulaMember));
			}
		}


		private MdxSet GetLayersMdx()
		{
			if (_kpiQuery.Layers.Sets.None())
			{
				return null;
			}
			// The totals row aggregates the clamped layers. Its tuple takes the aggregate member
			// for the first hierarchy and whole hierarchies for the rest.
			SetTemplateInstance clampedLayers = ClampLayers(_kpiQuery.Layers);

			NumericTemplateInstance rollupFormula =
					(NumericTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Aggregate);
			rollupFormula.SetInstanceValue("@Set", clampedLayers);

			FormulaMember customFormulaMember = new FormulaMember(rollupFormula)
			{
				InternalFormulaMarker = "Aggregate{10277ADC}"
			};

			Tuple totalsMemberTuple = new Tuple(customFormulaMember);
			totalsMemberTuple.Members.AddRange(_kpiQuery.Layers.Dimensionality.Skip(1)
				.Select(hierarchyName => new Hierarchy(hierarchyName)));

			MemberSet totalsMemberSet = new MemberSet(totalsMemberTuple);

			SetList combinedSet = new SetList(clampedLayers);
			combinedSet.Sets.Add(totalsMemberSet);

			if (_kpiQuery.Layers.Dimensionality.Any())
			{
				// The aggregate takes the first non-[Measures] layer hierarchy, and First throws
				// if every hierarchy is [Measures]. With no hierarchies, it falls back to
				// [Measures].
				rollupFormula.Dimensionality.Add(
					_kpiQuery.Layers.Dimensionality.First(h => h != "[Measures]"));
			}
			else
			{
				rollupFormula.AddMeasuresDimensionality();
			}

			return new MdxSet().MdxObject(SetList(combinedSet));
		}

		/// <summary>
		/// Creates a "CustomSet" template instance from a SetList.
		/// Needed to get rollups by tuple to work
		/// </summary>
		public static SetTemplateInstance ClampLayers(SetList layers)
		{
			// The custom set copies the layers' dimensionality so it reports the same hierarchies
			// as the list it wraps.
			SetTemplateInstance clampedLayers =
				(SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CustomSet);
			clampedLayers.TemplateInstance.SetInstanceValue("@Set", layers);
			clampedLayers.Dimensionality.AddRange(layers.Dimensionality);
			return clampedLayers;
		}

		private IMemberObject GetTrendValueMdx()
		{
			// Needs an Actual pin and a trend template. The anchor may still be null here.
			if (_actual == null || _kpiQuery.TrendTemplateResource == null)
			{
				return null;
			}
			// Returns null when any trend point lacks a time hierarchy.
			MemberSet trendPoints = CreateHistorySet(KpiQuery.TrendPoints);

			if (trendPoints == null)
			{
				return null;
			}

			NumericTemplateInstance formula =
					(NumericTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(
						_kpiQuery.TrendTemplateResource.Value);

			formula.SetInstanceValue("@Anchor", _anchor);
			formula.SetInstanceValue("@TrendSet", trendPoints);

			FormulaMember trendFormula = new FormulaMember(new Formula(FormulaType.CustomFormula, formula))
			{
				InternalFormulaMarker = "Trend"
			};
			using (NewDomGeneratorScope(disableFormatString: true))
			{
				return (IMemberObject)trendFormula.Accept<IMdxObject>(this);
			}
		}


		private IMemberObject GetHistoryMdx()
		{
			if (_actual == null)
			{
				return null;
			}
			// The history member joins the values of the previous-tuple series built from the
			// Actual pin.
			MemberSet trendPoints = CreateHistorySet(_kpiQuery.HistoryPoints);

			if (trendPoints == null)
			{
				return null;
			}

			NumericTemplateInstance formula =
					(NumericTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(
						SystemResources.JoinValues);

			formula.SetInstanceValue("@Set", trendPoints);

			FormulaMember history = new FormulaMember(new Formula(FormulaType.CustomFormula, formula))
			{
				InternalFormulaMarker = HistoryMarker
			};
			using (NewDomGeneratorScope(disableFormatString: true))
			{
				return (IMemberObject)history.Accept<IMdxObject>(this);
			}
		}

		private MemberSet CreateHistorySet(int points)
		{
			MemberSet trendPoints = new MemberSet();
			// Lags run from points-1 down to 0, so the oldest period comes first. For example, 3
			// points give lags 2, 1, 0. Zero or fewer points give an empty set, not null.
			for (int trendIndex = points - 1; trendIndex >= 0; trendIndex--)
			{
				ISetComponent trendTuple = CreatePreviousTuple(_actual, _kpiQuery.PreviousType, trendIndex, out bool foundtimeHierarchy);

				// A single lag without a time hierarchy abandons the whole series.
				if (foundtimeHierarchy == false)
				{
					return null;
				}

				trendPoints.Members.Add(trendTuple);
			}
			return trendPoints;
		}
		#endregion
		private static readonly string[] NumberFormattingProperties = new[]{
			"format_string",
			"language"
		};

	}
}
