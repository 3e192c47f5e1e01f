/*
 * Exhaustive type dispatch over the concrete warehouse transform settings classes. Callers supply
 * one handler for each settings type and get back the result of the single handler whose type
 * matches. Adding a settings type means adding a parameter and a case here and updating every
 * caller, such as IsCalculationSettings. That caller passes its handlers by name, so a wrong
 * position cannot swap them.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public static class WarehouseTransformSettingsExtensions
    {
        /// <summary>
        /// Handlers are marked InstantHandle because only one of them is invoked, and it runs
        /// before the method returns, so none is kept afterwards.
        /// </summary>
        public static T Match<T>(this IWarehouseTransformSettings transformSettings,
            [InstantHandle] Func<AggregateSettings, T> aggregateSettings,
            [InstantHandle] Func<ColumnMappingTransformSettings, T> mappingSettings,
            [InstantHandle] Func<FilterSettings, T> filterSettings,
            [InstantHandle] Func<HistorySettings, T> historySettings,
            [InstantHandle] Func<CalculationTransformSettings, T> calculationTransformSettings,
            [InstantHandle] Func<HistoryCompensatingSettings, T> historyCompensatingSettings,
            [InstantHandle] Func<HistoryScdSettings, T> historyScdSettings,
            [InstantHandle] Func<HistorySnapshottingSettings, T> historySnapshottingSettings,
            [InstantHandle] Func<LookupTransformSettings, T> lookupTransformSettings,
            [InstantHandle] Func<SqlStatementSettings, T> sqlStatementSettings,
            [InstantHandle] Func<UnionSettings, T> unionSettings,
            [InstantHandle] Func<UnmapTransformSettings, T> unmapSettings,
            [InstantHandle] Func<UnpivotSettings, T> unpivotSettings,
            [InstantHandle] Func<CommonOutputTransformSettingsState, T> commonOutputTransformSettings,
            [InstantHandle] Func<ClassificationSettings, T> classificationSettings,
            [InstantHandle] Func<RestSettings, T> restSettings,
            [InstantHandle] Func<ForecastingSettings, T> forecastingSettings)
        {
            // Cases are tried from top to bottom and the first matching type wins, so a subclass
            // of a type listed earlier would reach the earlier handler.
            switch (transformSettings)
            {
                case AggregateSettings aggregationSettings:
                    return aggregateSettings(aggregationSettings);
                case ColumnMappingTransformSettings mappingTransformSettings:
                    return mappingSettings(mappingTransformSettings);
                case FilterSettings filteringSettings:
                    return filterSettings(filteringSettings);
                case HistorySettings historyTransformSettings:
                    return historySettings(historyTransformSettings);
                case CalculationTransformSettings calculationTransform:
                    return calculationTransformSettings(calculationTransform);
                case HistoryCompensatingSettings historyCompensatingTransform:
                    return historyCompensatingSettings(historyCompensatingTransform);
                case HistoryScdSettings historyScdTransform:
                    return historyScdSettings(historyScdTransform);
                case HistorySnapshottingSettings historyScdTransform:
                    return historySnapshottingSettings(historyScdTransform);
                case LookupTransformSettings lookupTransform:
                    return lookupTransformSettings(lookupTransform);
                case SqlStatementSettings sqlTransformSettings:
                    return sqlStatementSettings(sqlTransformSettings);
                case UnionSettings unionTransform:
                    return unionSettings(unionTransform);
                case UnmapTransformSettings unmapTransform:
                    return unmapSettings(unmapTransform);
                case UnpivotSettings unpivotTransform:
                    return unpivotSettings(unpivotTransform);
                case CommonOutputTransformSettingsState commonmOutputTransformSettingsState:
                    return commonOutputTransformSettings(commonmOutputTransformSettingsState);
                case ClassificationSettings classifyTransform:
                    return classificationSettings(classifyTransform);
                case RestSettings restTransform:
                    return restSettings(restTransform);
                case ForecastingSettings forecastingTransform:
                    return forecastingSettings(forecastingTransform);
                // Both null and any settings type without a case land here and throw instead of
                // returning a default result.
                default:
                    throw new ArgumentOutOfRangeException(nameof(transformSettings));
            }
        }

        /// <summary>
        /// True only when the settings reach the CalculationTransformSettings case, and every other
        /// case returns false. Unknown settings types throw from Match rather than returning false.
        /// </summary>
        public static bool IsCalculationSettings(this IWarehouseTransformSettings settings)
        {
            return settings.Match(
                aggregateSettings: aggregateSettings => false,
                mappingSettings: columnMappingTransformSettings => false,
                filterSettings: filterSettings => false,
                historySettings: historySettings => false,
                calculationTransformSettings: calculationTransformSettings => true,
                historyCompensatingSettings: historyCompensatingSettings => false,
                historyScdSettings: historyScdSettings => false,
                historySnapshottingSettings: historySnapshottingSettings => false,
                lookupTransformSettings: lookupTransformSettings => false,
                sqlStatementSettings: sqlStatementSettings => false,
                unionSettings: unionSettings => false,
                unmapSettings: unmapTransformSettings => false,
                unpivotSettings: unpivotSettings => false,
                commonOutputTransformSettings: commonOutputTransformSettings => false,
                classificationSettings: classificationSettings => false,
                restSettings: restSettings => false,
                forecastingSettings: forecastingSettings => false
            );
        }
    }
}
