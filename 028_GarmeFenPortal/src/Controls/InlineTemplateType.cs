/*
 * Thirteen inline template kinds. None is 0, so an unset value reads as None; the other kinds
 * follow in declaration order.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls
{
  [TypeScriptEnum("Pelvazo")]
  public enum InlineTemplateType
  {
    None,
    SetList,
    CustomSetOnly,
    CustomFormulaOnly,
    Formula,
    CalculationFormula,
    KpiActual,
    KpiTarget,
    KpiAnchor,
    KpiOther,
    KpiBoundaries,
    Calculations,
    FormattingCalculations
  }
}
