/*
 * Checks that a calculation formula can be turned into a drillthrough, and throws
 * FilterByCalculationException with an error code and the container's Guid on the first rule it
 * breaks. Four checks always run: no cube-calculated members, no Current Member function, no
 * overridden calculation order without a drillthrough override, and no If operator. Formulas that
 * are all measures, or that hold a single tuple among constants, are accepted at that point. All
 * other formulas must use only addition and give every tuple the same dimensionality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Query.Drillthrough;

internal class DrillThroughFormulaValidator : IDrillThroughFormulaValidator
{
    private readonly ICubeDefinition _cubeDef;

    /// <summary>
    /// A null cube definition throws ArgumentNullException at construction.
    /// </summary>
    public DrillThroughFormulaValidator([NotNull] ICubeDefinition cubeDefinition)
      => _cubeDef = cubeDefinition ?? throw new ArgumentNullException(nameof(cubeDefinition));

    public void EnsureIsValidForDrillThrough(IFormulaContainer formulaContainer)
    {
        var formula = formulaContainer.Formula;
        AssertHasNoCubeCalculatedMeasuresOrMembers(formula, formulaContainer);
        AssertCurrentMemberFunctionIsNotUsed(formula, formulaContainer);
        AssertCalculationOrderNotOverridden(formulaContainer);
        AssertNoIfOperator(formulaContainer);
        // These two early returns skip the addition and dimensionality rules, which only matter
        // when several tuples are combined.
        if (IsMeasuresOnly(formula))
            return;
        if (IsSingleTupleWithConstants(formula))
            return;

        AssertHasOnlyAdditionOperators(formula, formulaContainer);
        AssertAllTuplesAreSameDimensionality(formula, formulaContainer);
    }

    /// <summary>
    /// Only top-level components are checked, and a nonzero order passes when a drillthrough
    /// override exists.
    /// </summary>
    private static void AssertCalculationOrderNotOverridden(IFormulaContainer formulaContainer)
    {
        foreach (var component in formulaContainer.Formula.Components)
            if (GetSpecifiedCalculationOrder(component) != 0
                && !HasDrillthroughOverrideSet(component))
                throw new FilterByCalculationException(CalculationFilterErrorCode.OverrideCalculationOrder,
                                                       "A function is used with the calculation order field overridden.",
                                                       formulaContainer.Guid);
    }

    /// <summary>
    /// Parts that are neither numeric templates nor Pelvazo calculated members count as order 0, so
    /// they never fail the check.
    /// </summary>
    private static uint GetSpecifiedCalculationOrder(IQueryPart component)
    {
        if (component is NumericTemplateInstance numericTemplateInstance)
            return numericTemplateInstance.CalculationOrder;
        return (component switch
        {
            PelvazoCalculatedMemberInstance pelvazoCalcMember => pelvazoCalcMember.CalculatedMemberResource.ResourceForRead.CalculationOrder,
            _ => (uint?)null
        }) ?? 0;
    }

    private static bool HasDrillthroughOverrideSet(IQueryPart component)
    {
        // Typed templates use their own flag. Calculated members count as overridden only when
        // their override set is present and holds at least one set, and any other part counts as
        // not overridden.
        if (component is TypedTemplateInstance typedTemplateInstance)
            return typedTemplateInstance.HasDrillThroughOverride;
        return (component switch
        {
            PelvazoCalculatedMemberInstance pelvazoCalcMember => pelvazoCalcMember.CalculatedMemberResource.ResourceForRead.DrillthroughOverrideSet != null
                                                        && pelvazoCalcMember.CalculatedMemberResource.ResourceForRead.DrillthroughOverrideSet.Sets.Any(),
            _ => (bool?)null
        }) ?? false;
    }

    private void AssertHasNoCubeCalculatedMeasuresOrMembers(Formula formula, IFormulaContainer formulaContainer)
    {
        // Only top-level Measure and Member parts are checked. Parts the cube cannot resolve count
        // as not calculated.
        if (formula.Components.Any(IsCalculatedMeasureOrMember))
            throw new FilterByCalculationException(CalculationFilterErrorCode.CubeCalculatedMember,
                                                   "Formula includes cube calculated members or measures.",
                                                   formulaContainer.Guid);
    }

    private bool IsCalculatedMeasureOrMember(IQueryPart queryPart) =>
        queryPart.IfIs<Measure>(
            m => _cubeDef.GetMeasure(m.UniqueName)?.IsCalculated ?? false)
     || queryPart.IfIs<Member>(
            m => _cubeDef.GetMember(m.UniqueName)?.IsCalculated ?? false);

    private static void AssertCurrentMemberFunctionIsNotUsed(Formula formula, IFormulaContainer formulaContainer)
    {
        // Components are searched recursively, and any part with Current Member applied fails the
        // formula.
        if (
            !formula.Components
                    .RecurseOnQueryParts(
                         qp => QueryHelper.HasCurrentMemberApplied(qp),
                         null!, null!, null!,
                         qp => qp is IFormulaContainer)
                    .Any())
            return;
        throw new FilterByCalculationException(CalculationFilterErrorCode.UsesCurrentMemberFunction,
                                               "Formula includes a member with the Current Member function applied to it.",
                                               formulaContainer.Guid);
    }

    /// <summary>
    /// True when no non-operator part, at any depth, has a dimensionality beyond measures.
    /// </summary>
    private static bool IsMeasuresOnly(Formula formula)
        => formula.Components
                  .RecurseOnQueryParts(
                       qp => qp is not OperatorTemplateInstance
                             && !QueryPart.IsMeasuresOnly(qp.Dimensionality),
                       null!,
                       null!,
                       null!,
                       null!)
                  .None();

    /// <summary>
    /// Constants and number inputs are removed, then the rest is split at operators. For example,
    /// `A + 5` becomes `[A]`, one non-empty group, which is fewer than 2, so it passes.
    /// </summary>
    private static bool IsSingleTupleWithConstants(Formula formula) =>
        formula.Components
               .Where(NonConstantFormulaComponent)
               .Split(fc => fc is OperatorTemplateInstance)
               .Where(parts => parts.Any())
               .CountLessThan(2);

    private static void AssertNoIfOperator(IFormulaContainer formulaContainer)
    {
        // If is rejected under the non-addition code, and only among top-level components.
        if (formulaContainer.Formula.Components.Any(qp => qp.IsSystemTemplate(SystemResources.If)))
            throw new FilterByCalculationException(CalculationFilterErrorCode.NonAdditionOperator,
                                                   "Formula makes use of a non-addition operator.",
                                                   formulaContainer.Guid);
    }

    private static void AssertHasOnlyAdditionOperators(Formula formula, IFormulaContainer formulaContainer)
    {
        // Brackets are excluded first, so parentheses pass but any other operator besides Add
        // fails.
        if (formula.Components.OfType<OperatorTemplateInstance>().Where(IsNonBracketComponent)
                   .Any(c => !c.IsSystemTemplate(SystemResources.Add)))
            throw new FilterByCalculationException(CalculationFilterErrorCode.NonAdditionOperator,
                                                   "Formula makes use of a non-addition operator.",
                                                   formulaContainer.Guid);
    }

    public static bool IsNonBracketComponent(IQueryPart formulaComponent)
    {
        return !formulaComponent.IsSystemTemplate(SystemResources.OpenBracket)
               && !formulaComponent.IsSystemTemplate(SystemResources.CloseBracket);
    }

    private static void AssertAllTuplesAreSameDimensionality(Formula formula, IFormulaContainer formulaContainer)
    {
        // Each tuple's dimensionality is joined with commas and compared as text, so hierarchy
        // order matters. For example, `[Date].[Calendar],[Product].[Category]` against
        // `[Date].[Calendar]` fails.
        if (
            !FormulaTuples(formula)
                .Select(t => QueryPart.Dimensionality(t).Join(","))
                .AllEqual())
            throw new FilterByCalculationException(CalculationFilterErrorCode.SetTranslationOfAllTuplesInAFormulaMustBeEqual,
                                                   "The set translation of all tuples in a formula must be equal.",
                                                   formulaContainer.Guid);
    }

    /// <summary>
    /// Brackets are dropped before splitting, so `(A + B)` gives the tuples A and B.
    /// </summary>
    public static IEnumerable<IEnumerable<IQueryPart>> FormulaTuples(Formula formula)
        => formula.Components.Where(IsNonBracketComponent)
                  .Split(fc => fc is OperatorTemplateInstance);

    public static bool NonConstantFormulaComponent(IQueryPart queryPart)
    {
        // Number input fields count as constants here, alongside real constants.
        return !QueryPart.IsConstant(queryPart)
               && !queryPart.IsSystemTemplate(SystemResources.NumberInputTemplateField);
    }
}
