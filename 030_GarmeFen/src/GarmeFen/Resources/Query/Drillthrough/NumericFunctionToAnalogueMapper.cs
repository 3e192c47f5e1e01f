/*
 * Builds a set that stands in for a numeric template instance during drillthrough. Map returns the
 * override provider's set when there is one; otherwise it creates the template named by the
 * source's DrillthroughAnalogueId and checks, rewrites and copies the source field values into it.
 * It then wraps the analogue in a set list, adds the expanded formulas of expression fields the
 * analogue cannot hold, drops empty formula conversions and recalculates dimensionality. Several
 * checks throw FilterByCalculationException with a specific error code when the translation would
 * be ambiguous or conflicting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    internal class NumericFunctionToAnalogueMapper : INumericFunctionToAnalogueMapper
    {
        /// <summary>
        /// Used only by Map to look up a ready-made replacement set before any analogue is built.
        /// </summary>
        private IOverrideSetProvider m_overrideSetProvider;
        /// <summary>
        /// Applied to the final result set list, using the connection below.
        /// </summary>
        private IDimensionalityCalculator m_dimensionalityCalculator;
        private ICubeConnectionInfo m_cubeConnection;

        public NumericFunctionToAnalogueMapper(IOverrideSetProvider overrideSetProvider, IDimensionalityCalculator dimensionalityCalculator, ICubeConnectionInfo connection)
        {
            m_overrideSetProvider = overrideSetProvider;
            m_dimensionalityCalculator = dimensionalityCalculator;
            m_cubeConnection = connection;
        }

        public ISet Map(NumericTemplateInstance sourceTemplateInstance, IFormulaExpander formulaMemberExpander, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer)
        {
            // The override set wins; the analogue path runs only when the provider returns null.
            return m_overrideSetProvider.GetOverrideSet(sourceTemplateInstance) ?? GetFunctionAnalogueAsSet(sourceTemplateInstance, formulaMemberExpander, numericFormulaInSetListReplacer);
        }

        private ISet GetFunctionAnalogueAsSet(NumericTemplateInstance sourceTemplateInstance, IFormulaExpander formulaMemberExpander, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer)
        {
            // A null result means the template has no drillthrough analogue, which is reported as
            // unsupported instead of being skipped.
            var analogue = TemplateInstanceCreation.CreateTemplateInstance(sourceTemplateInstance.TemplateResource.DrillthroughAnalogueId);

            if (analogue == null)
            {
                throw new FilterByCalculationException(CalculationFilterErrorCode.NumericFunctionDoesNotSupportDrillthrough, "Numeric function does not support drillthrough because it can lead to ambiguous results.", sourceTemplateInstance.Guid);
            }

            // This also rewrites the source's own set lists in place: named sets are unwrapped and
            // formula containers are replaced. It happens even for fields the analogue does not
            // have.
            MapValuesToAnalogue(sourceTemplateInstance, analogue, numericFormulaInSetListReplacer);

            // For selection-type analogues the analogue is attached to the member named by the
            // source template; otherwise the analogue itself becomes the only set.
            SetList resultSetList = analogue.TemplateResource.SelectionType ? new SetList(ApplyAnalogueAsSelectionTypeToSourceDefaultField(sourceTemplateInstance, analogue)) : new SetList(analogue.ToSet());

            // Expression fields with no counterpart in the analogue are expanded here and added to
            // the result list.
            CrossJoinExpandedFormulasWithAnalogue(resultSetList, sourceTemplateInstance, analogue, formulaMemberExpander, numericFormulaInSetListReplacer);

            // Runs after the additions so that empty conversions produced by expansion are removed
            // too.
            RemoveEmptyFormulaConversionAnalogues(resultSetList);

            m_dimensionalityCalculator.CalculateDimensionality(resultSetList, m_cubeConnection);

            // Dimensionality is recalculated first because the removals and additions above
            // changed the list.
            return resultSetList.ToFormulaConversionSet();
        }

        private static void MapValuesToAnalogue(NumericTemplateInstance sourceTemplateInstance, TypedTemplateInstance analogue, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer)
        {
            // Checks and rewrites run for every field. Copying into the analogue happens only for
            // non-null values whose key the analogue also defines.
            foreach (var nameAndField in sourceTemplateInstance.Fields)
            {
                object sourceValue = sourceTemplateInstance.GetInstanceValue(nameAndField.Key);

                var queryPart = sourceValue as IQueryPart;
                if (queryPart != null)
                {
                    UnwrapNamedSetsForModificationAndAssertNoCubeNamedSets(queryPart);
                }

                var setList = sourceValue as SetList;
                if (setList != null)
                {
                    // Runs before the replacement so that containers nested under Head, Subset and
                    // similar functions are rejected instead of expanded.
                    AssertNoFormulaContainersInUnsafeSets(setList);
                    numericFormulaInSetListReplacer.ReplaceAllFormulaContainersWithSetEquivalents(setList);
                }

                if (sourceValue != null && analogue.Fields.ContainsKey(nameAndField.Key))
                {
                    MapValuesToAnalogue(analogue, nameAndField.Key, sourceValue);
                }
            }
        }

        private static void AssertNoFormulaContainersInUnsafeSets(SetList setList)
        {
            // Collects every formula container in the list, with no stop condition.
            var allContainers = QueryPartTraversal.RecurseOnQueryPart(
                setList,
                qp => qp is IFormulaContainer
            );

            // The same search, but it stops at limiting functions, so containers reachable only
            // through one of them are missing from this result.
            var unsafeContainers = QueryPartTraversal.RecurseOnQueryPart(
                setList,
                qp => qp is IFormulaContainer,
                null,
                null,
                null,
                UnsafeToHoldExpandedFormulaContainer
            );

            // Example: formula A at the top level and formula B inside a Head give {A, B} minus
            // {A}, which leaves B and throws.
            if ((allContainers.Except(unsafeContainers)).Any())
            {
                throw new FilterByCalculationException(CalculationFilterErrorCode.CalculatedMemberExistsInALimitingSetFunction, "A numeric function exists inside a limiting set function, for example Head or Subset. This is not supported because it can lead to ambiguous results.");
            }
        }

        /// <summary>
        /// Each listed function picks items by position or count. Swapping a formula for its
        /// expanded set inside one of them would change which items are picked.
        /// </summary>
        private static bool UnsafeToHoldExpandedFormulaContainer(IQueryPart qp)
        {
            return qp.IsSystemTemplate(SystemResources.Head)
                || qp.IsSystemTemplate(SystemResources.Tail)
                || qp.IsSystemTemplate(SystemResources.First)
                || qp.IsSystemTemplate(SystemResources.Last)
                || qp.IsSystemTemplate(SystemResources.SubSet)
                || qp.IsSystemTemplate(SystemResources.ItemNumber);
        }

        /// <summary>
        /// This method removes the indirection of Cube- and PelvazoNamedSetInstance such that it is possible
        /// to modify the query inside the components.
        /// The purpose is to support drillthrough of named sets by creating a formula conversation from the named set "underlying query part"
        /// so that it can be modified. Since named sets are special, they cannot be replaced wholesale.
        /// An error is raised for cube named sets, since these cannot be drilled through.
        /// </summary>
        private static void UnwrapNamedSetsForModificationAndAssertNoCubeNamedSets(IQueryPart queryPart)
        {
            // The traversal stops at Pelvazo named sets and formula containers, so neither the
            // unwrapped named sets nor formula internals are visited.
            QueryPartTraversal.RecurseOnQueryPart(queryPart,null,null, qp =>
            {
                UnwrapNamedSetsForModification(qp);
                AssertNoCubeNamedSets(qp);
            },null, qp => qp is PelvazoNamedSetInstance || qp is IFormulaContainer);
        }

        /// <summary>
        /// Each Pelvazo named set in the list is replaced by its resource's set list wrapped in a
        /// custom set, so later steps can change that query. Other sets are returned unchanged.
        /// </summary>
        private static void UnwrapNamedSetsForModification(IQueryPart queryPart)
        {
            var setList = queryPart as SetList;
            if (!(queryPart is SetList))
                return;

            setList.Sets.Replace(s =>
            {
                var pelvazoNamedSet = s as PelvazoNamedSetInstance;
                if (pelvazoNamedSet == null)
                    return s;

                // The set list is taken through ResourceForWrite.
                var innerSetList = pelvazoNamedSet.NamedSetResource.ResourceForWrite.SetList;
                var set = innerSetList.WrapInCustomSet();
                return set;
            });
        }

        /// <summary>
        /// The traversal visits every part outside Pelvazo named sets and formula containers, so
        /// any cube NamedSet found there aborts the drillthrough.
        /// </summary>
        private static void AssertNoCubeNamedSets(IQueryPart queryPart)
        {
            if (queryPart is NamedSet)
                throw new FilterByCalculationException(
                    CalculationFilterErrorCode.CubeNamedSet,
                    "Formula includes cube named set.",
                    queryPart.Guid
                );
        }

        /// <summary>
        /// Before the value is stored, every part outside formula containers is checked, and the
        /// mapping fails if a context-affected set or member function appears.
        /// </summary>
        private static void MapValuesToAnalogue(TypedTemplateInstance analogue, string key, object sourceValue)
        {
            var queryPart = sourceValue as IQueryPart;
            if (queryPart != null)
            {
                QueryPartTraversal.RecurseOnQueryPart(
                    queryPart,
                    null,
                    null,
                    AssertNotContextAffectedSetOrMemberFunction,
                    null,
                    qp => qp is IFormulaContainer
                );
            }

            analogue.SetInstanceValue(key,sourceValue);
        }
        /// <summary>
        /// Only template instances whose resource is marked context-affected are rejected. Any
        /// other query part passes.
        /// </summary>
        private static void AssertNotContextAffectedSetOrMemberFunction(IQueryPart queryPart)
        {
            if (queryPart is TypedTemplateInstance instance &&
                instance.TemplateResource.IsContextAffectedSetOrMember)
            {
                throw new FilterByCalculationException(
                    CalculationFilterErrorCode.SetOrMemberFunctionDoesNotSupportDrillthrough,
                    "Set or member function does not support drillthrough because it can lead to ambiguous results.",
                    instance.Guid
                );
            }
        }

        /// <summary>
        /// The source template names the field that holds the member the analogue is applied to.
        /// The analogue is then added as a template instance on that member's set.
        /// </summary>
        private static ISet ApplyAnalogueAsSelectionTypeToSourceDefaultField(NumericTemplateInstance sourceTemplateInstance, TypedTemplateInstance analogue)
        {
            var sourceDrillthroughField = sourceTemplateInstance.TemplateResource.DrillthroughAnalogueSelectionTypeSourceMember;

            var member = (IMember)sourceTemplateInstance.GetInstanceValue(sourceDrillthroughField);

            ISet setToApplyAnalogueTo;
            // Example: if the time context field holds a Time hierarchy or is empty, the analogue
            // applies to the context period of that hierarchy instead of to the hierarchy as a
            // whole.
            if (IsTimeContextField(sourceTemplateInstance, sourceDrillthroughField) && (member == null || member is Hierarchy))
            {
                setToApplyAnalogueTo = SystemTemplate.ContextPeriod((Hierarchy)member).ToSet();
            }
            else
            {
                setToApplyAnalogueTo = member.ToSet();
            }

            setToApplyAnalogueTo.TemplateInstances.Add(analogue);

            return setToApplyAnalogueTo;
        }

        /// <summary>
        /// Compares by field key against the source's context time fields.
        /// </summary>
        private static bool IsTimeContextField(NumericTemplateInstance sourceTemplateInstance, string fieldKey)
        {
            return sourceTemplateInstance.GetContextTimeFields().Any(kv => kv.Key == fieldKey);
        }

        private static void RemoveEmptyFormulaConversionAnalogues(SetList resultSetList)
        {
            // A formula conversion is removed when its default value is null or a set list with
            // zero sets. A set list whose Sets is null is kept, because null == 0 is false.
            resultSetList.Sets.RemoveAll(qp =>
                qp.IsSystemTemplate(SystemResources.FormulaConversion) && qp is TypedTemplateInstance templateInstance && (templateInstance.DefaultFieldInstanceValue is SetList setList && setList.Sets?.Count == 0 || templateInstance.DefaultFieldInstanceValue == null)
            );
        }

        private static void CrossJoinExpandedFormulasWithAnalogue(SetList resultSetList, NumericTemplateInstance sourceTemplateInstance, TypedTemplateInstance analogue, IFormulaExpander formulaMemberExpander, INumericFormulaInSetListReplacer numericFormulaInSetListReplace)
        {
            // Only expression fields with no same-named analogue field are selected, since those
            // values were never copied into the analogue.
            var onlyExpandableFormiulaField =
                from nameAndField
                in sourceTemplateInstance.Fields.Where(kv => kv.Value.FieldType == FieldType.Expression && !analogue.Fields.ContainsKey(kv.Key))
                select nameAndField;

            if (onlyExpandableFormiulaField.Any())
            {
                // ToArray takes a snapshot, so the lazy query is not evaluated again while the
                // result list is changed.
                foreach (var nameAndField in onlyExpandableFormiulaField.ToArray())
                {
                    var formulaContainer = sourceTemplateInstance.GetInstanceValue(nameAndField.Key) as IFormulaContainer;

                    // Fields with no formula container or an empty formula are skipped and add
                    // nothing.
                    if (formulaContainer != null && formulaContainer.Formula.Components.Any())
                    {
                        ExpandAndCrossJoin(resultSetList, formulaContainer, formulaMemberExpander, numericFormulaInSetListReplace);
                    }
                }
            }
        }

        /// <summary>
        /// Expands one formula and adds it as a further set of the result list, which widens the
        /// tuple with new dimensions.
        /// </summary>
        private static void ExpandAndCrossJoin(SetList resultSetList, IFormulaContainer formulaContainer, IFormulaExpander formulaMemberExpander, INumericFormulaInSetListReplacer numericFormulaInSetListReplace)
        {
            ISet expandedFormula = formulaMemberExpander.ExpandFormula(formulaContainer, numericFormulaInSetListReplace);

            // Any shared dimension is an error. Example: if the result already covers Time and the
            // expanded formula covers Time and Product, Time overlaps and the call throws.
            if (expandedFormula.Dimensionality.Intersect(resultSetList.Dimensionality).Any())
            {
                throw new FilterByCalculationException(
                    CalculationFilterErrorCode.SetTranslationResultsInDimensionalityConflict,
                    "Set translation of numeric function results in dimensionality conflict.",
                    formulaContainer.Guid
                );
            }

            resultSetList.Sets.Add(expandedFormula);
        }
    }
}
