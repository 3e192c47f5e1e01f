/*
 * Validates query parts and inserts them into the formulas, tuples and set lists of an MDX query.
 * Each add path first attaches a QueryPartWrapper to the target, so that the opposite-axis check
 * and the dimensionality calculation see the part in its final context. A finally block then
 * removes the wrapper, which leaves the target unchanged if validation throws. Parts that the
 * dimensionality calculation cannot verify are also run through a diagnosis container that throws
 * on failure. Only then is the real part inserted, at the requested index or appended when the
 * index is out of range; set lists also keep sets of equal dimensionality next to each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryDiagnosis;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Pelvazo.Text;
using Pelvazo.Utilities;
using IQueryPart = Pelvazo.Query.QueryParts.IQueryPart;

namespace GarmeFen.Resources.Query.QueryBuilders {
    /// <summary>
    /// An extension to Query for building Axis sets/formula members
    /// </summary>
    public class QueryPartBuilder : IQueryPartBuilder {
        /// <summary>
        /// Connection is set only when connectionInfo is non-null; otherwise both it and CubeDef
        /// stay null. That null is still passed to the dimensionality calculation and the diagnosis
        /// container.
        /// </summary>
        public ICubeConnectionInfo Connection { get; }
        protected ICubeDefinition CubeDef { get; set; }

        public IMdxQuery Query { get; protected set; }

        public QueryPartBuilder(IMdxQuery query, ICubeConnectionInfo connectionInfo) {
            this.Query = query;

            if (connectionInfo != null) {
                this.Connection = connectionInfo;
                CubeDef = CubeDefinitionFactory.GetCubeDef(connectionInfo);
            }
        }

        /// <summary>
        /// Throws unless the part implements IFormulaComponent. When the rejected part is a set or
        /// set component, the message names the set template type; otherwise it uses the generic
        /// message. Both messages include the localized formula type.
        /// </summary>
        private static void EnsureValidQueryPartForFormula(Formula formula, IQueryPart queryPart) {
            if (!(queryPart is IFormulaComponent)) {
                var queryPartType =
                    queryPart is ISet || queryPart is ISetComponent
                        ? ExpressionTemplateText.TemplateType_Set
                        : null;
                var genericErrorMessage =
                    queryPartType == null
                        ? QueryText.ErrorMessage_NotAValidFormulaComponentGeneric.FormatWith(formula.Type.GetLocalized())
                        : QueryText.ErrorMessage_NotAValidFormulaComponent.FormatWith(queryPartType, formula.Type.GetLocalized());
                throw new LocalizedException("Invalid query part dropped on formula placeholder", genericErrorMessage, Pelvazo.Query.QueryText.Error_Query);
            }
        }

        /// <summary>
        /// Adds a specified Query part/object to the Components collection of a given formula. 
        /// </summary>
        /// <returns>The query part added to the formula.</returns>
        public IQueryPart AddToFormula(Formula formula, bool wrapNumericTemplatesInFormulaMembers, IQueryPart queryPart, int index = -1) {
            // Checks the type before any wrapper is attached, so a wrong part type never touches
            // the formula.
            EnsureValidQueryPartForFormula(formula, queryPart);

            // The wrapper gives the part a place in the formula, so Query.GetAncestry on the
            // wrapper's Guid can find the enclosing axis or calculation. The finally block removes
            // it, so the formula is unchanged whether validation passes or throws.
            var queryPartWrapper = new QueryPartWrapper(queryPart);
            formula.Add(queryPartWrapper);

            try {
                if (Query.QueryPartReferencesOppositeAxis(queryPart))
                    ValidateCanReferenceOppositeAxis(queryPartWrapper);
                MdxQuery.CalculateDimensionality(queryPart, Connection, Query);
            } finally {
                formula.Remove(queryPartWrapper);
            }

            // Second pass for parts that the dimensionality calculation cannot confirm. The
            // wrapper is attached again, IsValid is reset and the validated flags are cleared
            // through the part's subtree, so the diagnosis re-checks the part instead of reusing
            // cached results.
            if (NotVerifiedByDimensionalityCalculation(queryPart)) {
                var queryDiagnosisContainer = QueryDiagnosisContainer.ForQuery(Query, Connection);
                queryDiagnosisContainer.ThrowOnDiagnosisFailure = true;
                formula.Components.Add(queryPartWrapper);
                queryPart.IsValid = null;
                try {
                    queryPart.RecurseOnQuery(null, null, null, (PostTraverseProcessNode)MdxQuery.ClearQueryPartValidatedPostTraverseProcess, null, out _, 0);
                    queryDiagnosisContainer.Diagnose(queryPart);
                } finally {
                    formula.Remove(queryPartWrapper);
                }
            }

            // When the flag is set, a non-constant numeric template instance is wrapped in a
            // FormulaMember and a constant one is added as is. The returned value is the object
            // actually inserted, which may be that wrapper.
            if (wrapNumericTemplatesInFormulaMembers && queryPart.IfIs((NumericTemplateInstance qp) => !qp.IsConstant()))
                queryPart = new FormulaMember((NumericTemplateInstance)queryPart);

            // A negative index, or one at or beyond Components.Count, appends. For example, with
            // three components, index 1 inserts at position 1 and index 5 appends.
            if (index >= 0 && index < formula.Components.Count)
                formula.Insert(index, queryPart);
            else
                formula.Add(queryPart);

            return queryPart;
        }

        /// <summary>
        /// Applies only to queries whose runtime type is exactly AnalysisQuery; any other type
        /// passes only if it is a DrillThroughAnalysisQuery. For an AnalysisQuery the reference
        /// fails when fewer than two axes hold sets, or when no Axis named Rows or Columns is among
        /// the wrapper's ancestors.
        /// </summary>
        private void ValidateCanReferenceOppositeAxis(QueryPartWrapper queryPartWrapper) {
            if (Query.GetType() == typeof(AnalysisQuery)) {
                var analysisQuery = ((AnalysisQuery)Query);
                // For example, a query with sets only on Rows fails the axis count, wherever the
                // part sits.
                if (analysisQuery.Axes.Count(a => a.Sets.Sets.Any()) < 2
                    || Query.GetAncestry(queryPartWrapper.Guid).Where(qp => qp is Axis)
                            .None(qp => qp.Name?.Value == AxisEnum.Rows.ToString() || qp.Name?.Value == AxisEnum.Columns.ToString())) {
                    // A failing part inside a calculation gets a calculation-specific message.
                    // That message depends on whether the calculation is one of the query's
                    // FormattingCalculations. Outside a calculation, the MustUseAxisForOpposite
                    // error code is set instead.
                    var calculation = Query.GetAncestry(queryPartWrapper.Guid).FirstOrDefault(qp => qp is ICalculation);
                    if (calculation != null) {
                        var errorMessage =
                            analysisQuery.FormattingCalculations.Exists(c => c.Guid == calculation.Guid)
                                ? QueryText.Error_ConditionalFormattingReferencesTab
                                : QueryText.Error_CalculationReferencesTab;

                        throw new OlapException("Opposite-axis-referencing query part in a cell calculation", errorMessage.FormatWith(calculation.Name), Pelvazo.Query.QueryText.Error_Query);
                    }

                    throw new OlapException("Opposite-axis-referencing query part not on an axis", QueryText.Error_OppositeIsRequired, Pelvazo.Query.QueryText.Error_Query) {
                        ErrorCode = OlapErrorCode.MustUseAxisForOpposite
                    };
                }
            } else if (Query as DrillThroughAnalysisQuery == null)
                throw new OlapException("Opposite-axis-referencing query part in a resource without opposing axes", QueryText.Error_OppositeIsRequired, Pelvazo.Query.QueryText.Error_Query) {
                    ErrorCode = OlapErrorCode.MustUseAxisForOpposite
                };
        }

        /// <summary>
        /// Adds a specified query part to the Members collection of a given tuple. 
        /// NOTE: This also adds the query part to the MDX statement.
        /// </summary>
        public void AddToTuple(Pelvazo.Query.QueryParts.Tuple tuple, ISetComponent setComponent, int index) {
            // Uses the same attach, validate and detach pattern as AddToFormula, with the wrapper
            // held temporarily in tuple.Members.
            var queryPartWrapper = new QueryPartWrapper(setComponent);
            tuple.Members.Add(queryPartWrapper);
            try {
                if (this.Query.QueryPartReferencesOppositeAxis(setComponent))
                    ValidateCanReferenceOppositeAxis(queryPartWrapper);
                MdxQuery.CalculateDimensionality(setComponent, Connection, Query);
            } finally {
                tuple.Members.Remove(queryPartWrapper);
            }

            if (NotVerifiedByDimensionalityCalculation(setComponent)) {
                var queryDiagnosisContainer = QueryDiagnosisContainer.ForQuery(Query, Connection);
                queryDiagnosisContainer.ThrowOnDiagnosisFailure = true;
                tuple.Members.Add(queryPartWrapper);
                setComponent.IsValid = null;
                try {
                    setComponent.RecurseOnQuery(null, null, null, (PostTraverseProcessNode)MdxQuery.ClearQueryPartValidatedPostTraverseProcess, null, out _, 0);
                    queryDiagnosisContainer.Diagnose(setComponent);
                } finally {
                    tuple.Members.Remove(queryPartWrapper);
                }
            }

            // Runs after the wrapper is removed and uses the dimensionality computed above. It
            // throws if any member already in the tuple shares a hierarchy with the new component.
            // For example, a second member of the same hierarchy is rejected.
            if (tuple.Members.SelectMany(m => m.Dimensionality).Intersect(setComponent.Dimensionality).Any())
                throw new LocalizedException("Hierarchy conflict in tuple", QueryText.Error_HierachyConflictInTuple, Pelvazo.Query.QueryText.Error_Query);

            // An out-of-range or negative index appends the component to the end of Members.
            if (index >= 0 && index < tuple.Members.Count)
                tuple.Members.Insert(index, setComponent);
            else
                tuple.Members.Add(setComponent);
        }

        #region AddToSetList into SetList
        /// <summary>
        /// Adds a specified query part to the Sets collection of a given SetList. 
        /// NOTE: This also adds the query part to the MDX statement.
        /// </summary>
        public int AddToSetList(SetList setList, SetList setListToAdd, int index) {
            // oldSets holds the list's contents before the add, so that a failure on any set
            // restores the list and no partial batch is left behind.
            var oldSets = setList.Sets.ShallowCopy();
            // The method returns the smallest insertion position among the added sets, or
            // int.MaxValue when setListToAdd has no sets.
            var highestIndexPlusOne = int.MaxValue;
            try {
                foreach (var set in setListToAdd.Sets) {
                    highestIndexPlusOne = Math.Min(highestIndexPlusOne, InternalAddToSetList(setList, set, index));
                    // A non-negative index moves forward after each insert, which keeps the added
                    // sets in their original order. A negative index makes every set append.
                    if (index >= 0)
                        ++index;
                }
            } catch {
                // The rollback runs before the bare throw, which rethrows the original exception
                // unchanged.
                setList.Sets.Clear();
                setList.Sets.AddRange(oldSets);
                throw;
            }
            return highestIndexPlusOne;
        }

        /// <summary>
        /// Adds a specified query part to the Sets collection of a given SetList. 
        /// NOTE: This also adds the query part to the MDX statement.
        /// </summary>
        protected int AddToSetList(SetList setList, IList<ISetComponent> setComponents, int index) {
            // Turns a single component into a SetComponentContainerSet and several components into
            // a MemberSet, then follows the validated path.
            var set = CreateSetComponentsSet(setComponents);
            return InternalAddToSetList(setList, set, index);
        }

        /// <summary>
        /// Adds a specified query part to the Sets collection of a given SetList. 
        /// NOTE: This also adds the query part to the MDX statement.
        /// </summary>
        public virtual int AddToSetList(SetList setList, ISet set, int index) {
            return InternalAddToSetList(setList, set, index);
        }

        /// <summary>
        /// Adds the specified query part without doing the dimensionality validation that
        /// typically occurs before adding a set to another set.
        /// </summary>
        public static int AddToSetListWithoutValidation(SetList setList, ISet set, int index = -1) {
            // Skips the opposite-axis check, the dimensionality calculation and the diagnosis. The
            // grouping by dimensionality, and its conflict exception, still apply.
            if (index < 0 || index >= setList.Sets.Count)
                index = setList.Sets.Count;
            return AddToSetListAtDimensionalityMatchedIndex(setList, set, index);
        }

        private int InternalAddToSetList(SetList setList, ISet set, int index) {
            // An out-of-range or negative index becomes Sets.Count, which means append; on an
            // empty list this gives 0.
            if (index < 0 || index >= setList.Sets.Count)
                index = setList.Sets.Count;

            // Sub-cube filters and sets flagged to suppress validation go in at the exact index,
            // with no validation and no dimensionality grouping.
            if (set.IsSubCubeFilter() || set.GetSuppressValidationOnInsert()) {
                setList.Sets.Insert(index, set);
                return index;
            }

            ValidateAndCalculateDimensionality(setList, set);

            return AddToSetListAtDimensionalityMatchedIndex(setList, set, index);
        }

        /// <summary>
        /// Places a set so that sets of equal dimensionality stay next to each other, and returns
        /// the position actually used. For a wrapper, the wrapped part's dimensionality is used.
        /// </summary>
        private static int AddToSetListAtDimensionalityMatchedIndex(SetList setList, ISet set, int index) {
            var setDimensionality = set is QueryPartWrapper wrapper ? wrapper.QueryPart.Dimensionality : set.Dimensionality;

            // This branch handles a new dimensionality. Partly overlapping hierarchies throw a
            // conflict. Otherwise the set goes in at index 0 or at a boundary between two groups.
            // If the index falls inside a group, the set moves to just after that group. For
            // example, with A,A,B and a new C at index 1, the index becomes 1 plus the position of
            // the last A, so 2, giving A,A,C,B.
            if (!setList.Sets.Any(existingSet => existingSet.Dimensionality.AreEqual(setDimensionality))) {
                if (setList.Sets.SelectMany(s => s.Dimensionality).Distinct().Intersect(setDimensionality).Any())
                    throw new DimensionalityConflictException();

                // index == 0 short-circuits, so Sets[index - 1] is only read when index is at
                // least 1. On an empty list the index is 0, which lands here.
                if (index == 0 || (setList.Sets.Count > index && !setList.Sets[index - 1].Dimensionality.AreEqual(setList.Sets[index].Dimensionality))) {
                    setList.Sets.Insert(index, set);
                    // leave the index as is
                } else {
                    index = 1 + setList.Sets.IndexOf(setList.Sets.Last(existingSet => existingSet.Dimensionality.AreEqual(setList.Sets[index - 1].Dimensionality)));
                    setList.Sets.Insert(index, set);
                }
            } else if (index - 1 >= 0 && setList.Sets[index - 1].Dimensionality.AreEqual(setDimensionality)
                       || index < setList.Sets.Count && setList.Sets[index].Dimensionality.AreEqual(setDimensionality)) {
                setList.Sets.Insert(index, set);
                // leave the index as is
            } else {
                index = 1 + setList.Sets.IndexOf(setList.Sets.Last(existingSet => existingSet.Dimensionality.AreEqual(setDimensionality)));
                setList.Sets.Insert(index, set);
            }
            return index;
        }

        /// <summary>
        /// The opposite-axis check and the dimensionality calculation always run first, because
        /// NotVerifiedByDimensionalityCalculation reads state that the calculation may set.
        /// </summary>
        private void ValidateAndCalculateDimensionality(SetList setList, ISet set) {
            ValidateOppositeAxisAndCalculateDimensionality(setList, set);
            if (NotVerifiedByDimensionalityCalculation(set))
                ValidateQueryPart(setList, set);
        }

        /// <summary>
        /// The wrapper is temporarily added at the end of Sets so that the ancestry lookups and the
        /// calculation see the set inside this list. It is removed in the finally block.
        /// </summary>
        private void ValidateOppositeAxisAndCalculateDimensionality(SetList setList, ISet set) {
            var queryPartWrapper = new QueryPartWrapper(set);
            setList.Sets.Add(queryPartWrapper);
            try {
                if (Query.QueryPartReferencesOppositeAxis(set))
                    ValidateCanReferenceOppositeAxis(queryPartWrapper);
                MdxQuery.CalculateDimensionality(set, Connection, Query);
            } finally {
                setList.Sets.Remove(queryPartWrapper);
            }
        }

        /// <summary>
        /// A throwing diagnosis runs with the wrapper attached. Resetting IsValid and clearing the
        /// validated flags in the subtree makes the diagnosis evaluate the set again.
        /// </summary>
        private void ValidateQueryPart(SetList setList, ISet set) {
            var queryPartWrapper = new QueryPartWrapper(set);
            var queryDiagnosisContainer = QueryDiagnosisContainer.ForQuery(Query, Connection);
            queryDiagnosisContainer.ThrowOnDiagnosisFailure = true;
            setList.Sets.Add(queryPartWrapper);
            set.IsValid = null;
            try {
                set.RecurseOnQuery(null, null, null, (PostTraverseProcessNode)MdxQuery.ClearQueryPartValidatedPostTraverseProcess, null, out _, 0);
                queryDiagnosisContainer.Diagnose(set);
            } finally {
                setList.Sets.Remove(queryPartWrapper);
            }
        }
        #endregion AddToSetList into SetList

        /// <summary>
        /// Validate the specified query part against the specified fieldtype. If the
        /// query part is not compatible with the field type, the appropriate exception is thrown.
        /// </summary>
        public static void VerifyQueryPartForField(FieldType fieldType, IQueryPart queryPart) {
            // Some query parts don't benefit from having a CubeDef set into them, 
            // we can't verify their type, hope for the best.
            if (queryPart == null || queryPart is QueryPartWrapper)
                return;

            // Each case returns when the part matches its type, and a break falls through to the
            // generic exception after the switch. Field types not listed here are accepted.
            switch (fieldType) {
            case FieldType.Dimension:
                if (queryPart is Dimension) return;
                break;
            case FieldType.Hierarchy:
                if (queryPart is IHierarchy) return;
                break;
            case FieldType.Level:
                if (queryPart is Level) return;
                break;
            case FieldType.MeasureOrHierarchy:
                if (queryPart is Measure) return;
                if (queryPart is Hierarchy hierarchy) {
                    // A hierarchy is accepted only if its single dimensionality entry is
                    // [Measures]. Single throws if the hierarchy has no entries or more than one.
                    if (hierarchy.Dimensionality.Single() != @"[Measures]")
                        throw new LocalizedException(
                            "Non-measure query part dropped on measure placeholder",
                            QueryText.ErrorMessage_NotAValidPlaceholderItem.FormatWith(queryPart.GetType().Name, fieldType),
                            Pelvazo.Query.QueryText.Error_Query);
                    return;
                }
                break;
            case FieldType.Attribute:
                if (queryPart is DimensionAttribute) return;
                break;
            case FieldType.MemberTemplateOrMember:
                if (queryPart is Member || queryPart is MemberTemplateInstance || queryPart is PelvazoCalculatedMemberInstance) return;
                break;
            case FieldType.Tuple:
            case FieldType.MemberTemplate:
                if (queryPart is IMember) {
                    // A Tuple placeholder rejects members that carry [Measures] in their
                    // dimensionality. A MemberTemplate placeholder accepts any IMember.
                    if (fieldType == FieldType.Tuple && queryPart.Dimensionality.Any(h => h == @"[Measures]"))
                        throw new LocalizedException(
                            "Measure dropped on member placeholder",
                            QueryText.ErrorMessage_MemberPlaceholdersDoNotAcceptMeasures,
                            Pelvazo.Query.QueryText.Error_Query);
                    return;
                }
                break;
            case FieldType.MeasureGroup:
                if (queryPart is MeasureGroup) return;
                break;
            case FieldType.MemberProperty:
                if (queryPart is MemberProperty) return;
                break;
            default:
                return;
            }
            throw new LocalizedException(
                $"Invalid query part dropped on {fieldType} placeholder",
                QueryText.ErrorMessage_NotAValidPlaceholderItem.FormatWith(queryPart.GetType().Name, fieldType),
                Pelvazo.Query.QueryText.Error_Query);
        }

        /// <summary>
        /// Most query parts can take on their dimensionality during the dimensionality calculation.
        /// The following query parts will not do so and require explicit validation through MDX 
        /// parsing and validation.
        /// </summary>
        protected static bool NotVerifiedByDimensionalityCalculation(IQueryPart queryPart) {
            // Returns true when the global switch is enabled (which forces diagnosis for every
            // part), when resources are missing, for numeric or member template instances, and for
            // parts that need not execute for dimensionality. A container set counts when its
            // contained member counts, checked recursively.
            return ResourceSwitch.ValidateAfterDimensionalityCalculation.Enabled
                || queryPart.MissingResources
                || queryPart is NumericTemplateInstance
                || queryPart is MemberTemplateInstance
                || !queryPart.MustExecuteForDimensionality
                || queryPart.IfIs((SetComponentContainerSet sccs) => NotVerifiedByDimensionalityCalculation(sccs.Member.Value));
        }

        /// <summary>
        /// if setComponents.IsSingular() then returns a SetComponentContainerSet otherwise a MemberSet
        /// </summary>
        /// <param name="setComponents"></param>
        /// <returns></returns>
        public static ISet CreateSetComponentsSet(IEnumerable<ISetComponent> setComponents) {
            // When the components are singular, Single takes the one component into a container
            // set; otherwise all of them go into a MemberSet.
            return setComponents.IsSingular() ? new SetComponentContainerSet(setComponents.Single()) : new MemberSet(setComponents);
        }

        /// <summary>
        /// Create a SetComponentContainerSet
        /// </summary>
        public static SetComponentContainerSet CreateSetComponentContainerSet(ISetComponent setComponent) {
            return new SetComponentContainerSet(setComponent);
        }

        public static SetTemplateInstance CreateNamedCustomSet(ICubeDefinition cubeDef, IEnumerable<ISetComponent> setComponents) {
            // The name comes from the first component's hierarchy caption, and First throws on an
            // empty sequence. Each component is turned into its own set, and the resulting SetList
            // is wrapped as a named custom set.
            var name = new LocalizableString(setComponents.First().GetHierarchyCaption(cubeDef));
            return new SetList(setComponents.Select(setComponent => setComponent.ToSet())).WrapInCustomSet(name);
        }
    }
}
