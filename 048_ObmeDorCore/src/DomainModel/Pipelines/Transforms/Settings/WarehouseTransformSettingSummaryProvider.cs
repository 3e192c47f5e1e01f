/*
 * Turns any warehouse transform's settings into a summary by letting the settings choose, through
 * Match, which of the injected per-kind providers handles them. Match receives one lambda per
 * settings kind; each lambda forwards to its provider together with whatever context that provider
 * needs: the pipeline, the schema before the transform, or both. Fifteen providers are held and
 * seventeen lambdas are passed, since the compensating, SCD and snapshotting history kinds share
 * one provider. The class keeps no state beyond these providers.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    public class WarehouseTransformSettingSummaryProvider {
        /// <summary>
        /// Unmap, union, unpivot, aggregate, mapping, history, classification, REST and forecasting
        /// providers receive only the settings.
        /// </summary>
        private readonly IUnmapTransformSummaryProvider _unmapTransformSummaryProvider;
        /// <summary>
        /// Filter and the three history reporting cases get the pipeline after their settings, the
        /// reverse of the calculation, lookup and SQL order.
        /// </summary>
        private readonly IFilterTransformSummaryProvider _filterTransformSummaryProvider;
        private readonly IMappingTransformSummaryProvider _mappingTransformSummaryProvider;
        private readonly IAggregateTransformSummaryProvider _aggregateTransformSummaryProvider;
        /// <summary>
        /// Lookup and calculation providers take pipeline, settings and pre-transform schema in
        /// that order.
        /// </summary>
        private readonly ILookupTransformSummaryProvider _lookupTransformSummaryProvider;
        private readonly ICalculationTransformSummaryProvider _calculationTransformSummaryProvider;
        private readonly IUnpivotTransformSummaryProvider _unpivotTransformSummaryProvider;
        private readonly IUnionTransformSummaryProvider _unionTransformSummaryProvider;
        /// <summary>
        /// Common output takes the settings and the pre-transform schema but not the pipeline.
        /// </summary>
        private readonly ICommonOutputTransformSummaryProvider _commonOutputTransformSummaryProvider;
        /// <summary>
        /// Receives the pipeline first and then the SQL statement settings.
        /// </summary>
        private readonly ISqlTransformSummaryProvider _sqlTransformSummaryProvider;
        private readonly IHistorySettingsSummaryProvider _historySettingsSummaryProvider;
        /// <summary>
        /// Shared by the compensating, SCD and snapshotting history cases; each call also passes
        /// the pipeline.
        /// </summary>
        private readonly IHistoryReportingSettingsSummaryProvider _historyReportingSettingsSummaryProvider;
        private readonly IClassificationTransformSummaryProvider _classificationTransformSummaryProvider;
        private readonly IRestTransformSummaryProvider _restTransformSummaryProvider;
        private readonly IForecastingTransformSummaryProvider _forecastingTransformSummaryProvider;
        /// <summary>
        /// Each provider is only stored here; none is called until SummarizeSettings routes
        /// matching settings to it.
        /// </summary>
        public WarehouseTransformSettingSummaryProvider(IUnmapTransformSummaryProvider unmapTransformSummaryProvider, IFilterTransformSummaryProvider filterTransformSummaryProvider, IMappingTransformSummaryProvider mappingTransformSummaryProvider, IAggregateTransformSummaryProvider aggregateTransformSummaryProvider, ILookupTransformSummaryProvider lookupTransformSummaryProvider, ICalculationTransformSummaryProvider calculationTransformSummaryProvider, IUnpivotTransformSummaryProvider unpivotTransformSummaryProvider, IUnionTransformSummaryProvider unionTransformSummaryProvider, ICommonOutputTransformSummaryProvider commonOutputTransformSummaryProvider, ISqlTransformSummaryProvider sqlTransformSummaryProvider, IHistorySettingsSummaryProvider historySettingsSummaryProvider, IHistoryReportingSettingsSummaryProvider historyReportingSettingsSummaryProvider, IClassificationTransformSummaryProvider classificationTransformSummaryProvider, IRestTransformSummaryProvider restTransformSummaryProvider, IForecastingTransformSummaryProvider forecastingTransformSummaryProvider) {
            _unmapTransformSummaryProvider = unmapTransformSummaryProvider;
            _filterTransformSummaryProvider = filterTransformSummaryProvider;
            _mappingTransformSummaryProvider = mappingTransformSummaryProvider;
            _aggregateTransformSummaryProvider = aggregateTransformSummaryProvider;
            _lookupTransformSummaryProvider = lookupTransformSummaryProvider;
            _calculationTransformSummaryProvider = calculationTransformSummaryProvider;
            _unpivotTransformSummaryProvider = unpivotTransformSummaryProvider;
            _unionTransformSummaryProvider = unionTransformSummaryProvider;
            _commonOutputTransformSummaryProvider = commonOutputTransformSummaryProvider;
            _sqlTransformSummaryProvider = sqlTransformSummaryProvider;
            _historySettingsSummaryProvider = historySettingsSummaryProvider;
            _historyReportingSettingsSummaryProvider = historyReportingSettingsSummaryProvider;
            _classificationTransformSummaryProvider = classificationTransformSummaryProvider;
            _restTransformSummaryProvider = restTransformSummaryProvider;
            _forecastingTransformSummaryProvider = forecastingTransformSummaryProvider;
        }
        
        /// <summary>
        /// pipeline and preTransformSchema are captured by the lambdas and reach only the providers
        /// that take them; the rest ignore them.
        /// </summary>
        public IWarehouseTransformSettingSummary SummarizeSettings(IWarehouseTransformSettings transformSettings, IPipeline pipeline, IPipelineTableSchema preTransformSchema) {
            // Arguments are positional, so each lambda must keep the slot Match gives its settings
            // kind; its parameter name has no effect on which case it handles.
            return transformSettings.Match<IWarehouseTransformSettingSummary>(
                aggregateSettings => _aggregateTransformSummaryProvider.SummarizeSettings(aggregateSettings),
                mappingSetting => _mappingTransformSummaryProvider.SummarizeSettings(mappingSetting),
                filterSettings => _filterTransformSummaryProvider.SummarizeSettings(filterSettings, pipeline),                
                historySettings => _historySettingsSummaryProvider.SummarizeSettings(historySettings),
                calculationSettings => _calculationTransformSummaryProvider.SummarizeSettings(pipeline, calculationSettings, preTransformSchema),
                historyCompensatingSettings => _historyReportingSettingsSummaryProvider.SummarizeSettings(historyCompensatingSettings, pipeline),
                historyScdSettings => _historyReportingSettingsSummaryProvider.SummarizeSettings(historyScdSettings, pipeline),
                historySnapshottingSettings => _historyReportingSettingsSummaryProvider.SummarizeSettings(historySnapshottingSettings, pipeline),
                lookupSettings => _lookupTransformSummaryProvider.SummarizeSettings(pipeline, lookupSettings, preTransformSchema),
                sqlStatementSettings => _sqlTransformSummaryProvider.SummarizeSettings(pipeline, sqlStatementSettings),
                unionSettings => _unionTransformSummaryProvider.SummarizeSettings(unionSettings),
                unmapTransformSettings => _unmapTransformSummaryProvider.SummarizeSettings(unmapTransformSettings),
                unpivotSettings => _unpivotTransformSummaryProvider.SummarizeSettings(unpivotSettings),
                commonOutputTransformSettings => _commonOutputTransformSummaryProvider.SummarizeSettings(commonOutputTransformSettings, preTransformSchema),
                classificationSettings => _classificationTransformSummaryProvider.SummarizeSettings(classificationSettings),
                restSettings => _restTransformSummaryProvider.SummarizeSettings(restSettings),
                forecastingSettings => _forecastingTransformSummaryProvider.SummarizeSettings(forecastingSettings)
            );
        }
    }
}
