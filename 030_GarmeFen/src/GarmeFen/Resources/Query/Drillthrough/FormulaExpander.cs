/*
 * Expands a formula container into a single set for drill-through. ExpandFormula returns a
 * calculated member's non-empty override set at once. Otherwise it validates the container, groups
 * the formula's components into tuple groups at operators, and converts each component to a set.
 * It then requires all groups to share one dimensionality before merging them. ConvertToSet hands
 * numeric templates to the analogue mapper along with this expander, and re-enters ExpandFormula
 * for nested calculated members, so expansion can recurse.
 */
namespace GarmeFen.Resources.Query.Drillthrough
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using Pelvazo.Query.QueryParts;

    /// <summary>
    /// Allows a <see cref="IFormulaContainer"/> formula to be expanded into a set.
    /// </summary>
    internal class FormulaExpander : IFormulaExpander
    {
        /// <summary>
        /// Checked before any formula-based expansion; a calculated member whose override set is
        /// used never reaches it.
        /// </summary>
        private readonly IDrillThroughFormulaValidator _drillThroughFormulaValidator;
        private readonly INumericFunctionToAnalogueMapper _numericFunctionToAnalogueMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaExpander"/> class. 
        /// </summary>
        /// <param name="drillThroughFormulaValidator">The drill-through formula validator.</param>
        /// <param name="numericFunctionToAnalogueMapper">The numeric function to analogue mapper.</param>
        public FormulaExpander(IDrillThroughFormulaValidator drillThroughFormulaValidator, INumericFunctionToAnalogueMapper numericFunctionToAnalogueMapper)
        {
            this._drillThroughFormulaValidator = drillThroughFormulaValidator;
            this._numericFunctionToAnalogueMapper = numericFunctionToAnalogueMapper;
        }

        /// <inheritdoc />
        public ISet ExpandFormula(IFormulaContainer formulaContainer, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer)
        {
            // A populated drill-through override takes precedence over the formula, so such
            // members skip validation entirely.
            if (formulaContainer is PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance && pelvazoCalculatedMemberInstance.DrillthroughOverrideSet.Sets.Any())
            {
                return QueryPart.WrapInCustomSet(pelvazoCalculatedMemberInstance.DrillthroughOverrideSet);
            }

            this._drillThroughFormulaValidator.EnsureIsValidForDrillThrough(formulaContainer);

            // Each tuple group becomes one set; for example, a formula with two operands joined by
            // one operator yields a two-element array.
            var toArray = this.GetTupleSetListsForFormula(formulaContainer.Formula, numericFormulaInSetListReplacer)
                .Select(DrillthroughHelper.ToFormulaConversionSet).ToArray();

            // If the tuple groups fall into more than one dimensionality group, they cannot be
            // combined into one set, so expansion fails for the whole formula.
            if (QueryPart.GroupByDimensionality(toArray).CountExceeds(1))
            {
                throw new FilterByCalculationException(CalculationFilterErrorCode.SetTranslationOfAllTuplesInAFormulaMustBeEqual, "The set translation of all tuples in a formula must be equal.", formulaContainer.Guid);
            }

            // The per-group sets are merged into a single set list before the final conversion.
            return DrillthroughHelper.ToFormulaConversionSet(new SetList(toArray));
        }

        private IEnumerable<SetList> GetTupleSetListsForFormula(Formula formula, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer)
        {
            // We need to loop each tuple (group in the formula, separated by OperatorTemplateInstances, %, |, ~)
            return formula
                .Components.Where(DrillThroughFormulaValidator.IsNonBracketComponent)
                .Split(fc => fc is OperatorTemplateInstance)
                .Select(tg => tg.Where(DrillThroughFormulaValidator.NonConstantFormulaComponent).NullIfEmpty())
                .NotNull()
                .Select(tg => new SetList(tg.Select(qp => this.ConvertToSet(qp, numericFormulaInSetListReplacer))));
        }

        private ISet ConvertToSet(IQueryPart queryPart, INumericFormulaInSetListReplacer numericFormulaInSetListReplacer)
        {
            // A formula container counts as numeric when the single component taken from its
            // formula is a numeric template.
            var numericTemplateInstance = queryPart as NumericTemplateInstance
                                          ?? ((queryPart as IFormulaContainer)?.Formula.Components.SingleOrDefaultIfMore() as NumericTemplateInstance);
            if (numericTemplateInstance != null)
            {
                // Also take the inline case of "- 1": memberexpression "-" memberexpression[ [numerictemplateinstance]
                return this._numericFunctionToAnalogueMapper.Map(numericTemplateInstance, this, numericFormulaInSetListReplacer);
            }

            if (queryPart is PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
            {
                // Going back through ExpandFormula means a nested calculated member gets the same
                // override check, validation and dimensionality check as the outer one.
                return this.ExpandFormula(pelvazoCalculatedMemberInstance, numericFormulaInSetListReplacer);
            }

            return queryPart.ToSet();
        }
    }
}
