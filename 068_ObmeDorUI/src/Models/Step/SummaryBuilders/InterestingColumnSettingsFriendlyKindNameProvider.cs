/*
 * Labels a column as a lookup or a calculation by asking each held settings object whether it has
 * settings for that column.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    public class InterestingColumnSettingsFriendlyKindNameProvider : IInterestingColumnSettingsFriendlyKindNameProvider
    {
        private readonly IReadOnlyList<IHydratedLookupTransformSettings> _lookupSettings;
        private readonly IReadOnlyList<IHydratedCalculationTransformSettings> _calculationSettings;

        public InterestingColumnSettingsFriendlyKindNameProvider(IReadOnlyList<IHydratedLookupTransformSettings> lookupSettings, IReadOnlyList<IHydratedCalculationTransformSettings> calculationSettings)
        {
            _lookupSettings = lookupSettings;
            _calculationSettings = calculationSettings;
        }

        /// <summary>
        /// Lookup is checked first, so a column with both kinds is labelled Tab_Lookup; null means
        /// neither matched, which includes the case where both lists are empty.
        /// </summary>
        public string GetFriendlyName(ColumnId columnId)
        {
            if (ColumnIsLookup(columnId))
                return ColumnText.Tab_Lookup;

            if (ColumnIsCalculation(columnId))
                return ColumnText.Tab_Calculation;

            return null;
        }

        private bool ColumnIsLookup(ColumnId columnId)
        {
            // A settings object counts as a match when GetColumnSettings returns non-null; Any
            // stops at the first match.
            return _lookupSettings.Select(s => s.GetColumnSettings(columnId)).Any(s => s != null);
        }

        private bool ColumnIsCalculation(ColumnId columnId)
        {
            return _calculationSettings.Select(s => s.GetColumnSettings(columnId)).Any(s => s != null);
        }
    }
}
