/*
 * Variant of the current-period replacer whose date, month and year keys are MDX string
 * concatenations evaluated when the query runs, not values fixed when the text is built.
 */
namespace Pelvazo.Olap.Query;

internal class ScriptCurrentPeriodMdxReplacer(
    Pelvazo.Query.CubeModel.ICubeDefinition cubeDef,
    ICurrentQueryDateProvider currentQueryDateProvider,
    Amo.IAmoDataManager amoDataManager,
    DateDimensionKeyFormatProvider dateDimensionKeyFormatProvider) : CurrentPeriodMdxReplacer(cubeDef, currentQueryDateProvider, amoDataManager, dateDimensionKeyFormatProvider)
{
    /// <summary>
    /// Inlining is turned off so key names stay quoted inside StrToMember, where the embedded " +
    /// ... + " fragments join.
    /// </summary>
    protected override bool CanInlineCurrentPeriodUniqueName => false;

    protected override string CurrentDateKey() => "\" + [Pelvazo Extensions].IsoToday() + \"";

    protected override string CurrentMonthKey() => "\" + VBA!Format(VBA!Now(), \"" + DateDimensionKeyFormatProvider.MonthFormat + "\") + \"";

    protected override string CurrentYearKey() => "\" + VBA!Format(VBA!Now(), \"" + DateDimensionKeyFormatProvider.YearFormat + "\") + \"";
}
