/*
 * Builds a serializable summary of a query loader's settings. SummarizeLoaderSettings creates one
 * parameter resolver from the pipeline's parameters and shares it between the query-parameter
 * summary and the filter-clause summary, so both resolve against the same values. Data source
 * settings are the effective ones after the loader's overrides are applied, and they are sorted by
 * key. The override, filter and global date filter parts are delegated to injected providers; the
 * global date filter part also receives the read-only model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataSourceQuerySettingSummaryProvider : IFromDataSourceQuerySettingSummaryProvider
    {
        private readonly FromSourceLoaderOverrideSettingSummaryProvider _loaderOverrideSettingSummaryProvider;
        private readonly ParameterSettingSummaryProvider _parameterSettingSummaryProvider;
        private readonly LoaderClauseSettingSummaryProvider _loaderClauseSettingSummaryProvider;
        private readonly ISqlExpressionParametersResolver _sqlExpressionParameterResolver;
        private readonly IDataSourceSettingSummaryProvider _dataSourceSettingsSummaryProvider;
        private readonly IEffectiveOverridableDataSourceSettingsProvider _effectiveOverridableDataSourceSettingsProvider;
        private readonly ILoaderGlobalDateFilterSettingsSummaryFactory _loaderGlobalDateFilterSettingsSummaryFactory;
        private readonly IPipelineParametersProvider _pipelineParametersProvider;
        private readonly IReadOnlyModel _model;

        public FromDataSourceQuerySettingSummaryProvider(
            FromSourceLoaderOverrideSettingSummaryProvider loaderOverrideSettingSummaryProvider,
            ParameterSettingSummaryProvider parameterSettingSummaryProvider,
            LoaderClauseSettingSummaryProvider loaderClauseSettingSummaryProvider,
            ISqlExpressionParametersResolver sqlExpressionParameterResolver,
            IDataSourceSettingSummaryProvider dataSourceSettingsSummaryProvider,
            IEffectiveOverridableDataSourceSettingsProvider effectiveOverridableDataSourceSettingsProvider,
            ILoaderGlobalDateFilterSettingsSummaryFactory loaderGlobalDateFilterSettingsSummaryFactory,
            IPipelineParametersProvider pipelineParametersProvider,
            IReadOnlyModel model)
        {
            _loaderOverrideSettingSummaryProvider = loaderOverrideSettingSummaryProvider;
            _parameterSettingSummaryProvider = parameterSettingSummaryProvider;
            _loaderClauseSettingSummaryProvider = loaderClauseSettingSummaryProvider;
            _sqlExpressionParameterResolver = sqlExpressionParameterResolver;
            _dataSourceSettingsSummaryProvider = dataSourceSettingsSummaryProvider;
            _effectiveOverridableDataSourceSettingsProvider = effectiveOverridableDataSourceSettingsProvider;
            _loaderGlobalDateFilterSettingsSummaryFactory = loaderGlobalDateFilterSettingsSummaryFactory;
            _pipelineParametersProvider = pipelineParametersProvider;
            _model = model;
        }

        public FromDataSourceQueryLoaderSettingSummary SummarizeLoaderSettings(IPipeline<IFromDataSourceQueryLoader> pipeline, CancellationToken cancellationToken)
        {
            // A fresh resolver is built on every call, so each summary reflects the pipeline's
            // parameters at that moment.
            var parameterResolver = new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline));
            IFromDataSourceQueryLoader loader = pipeline.Loader;
            return new FromDataSourceQueryLoaderSettingSummary(
                DataSourceId: loader.DataSource.Id.ToString(),
                Query: loader.Query,
                ParameterSettings: SummarizeQueryParameters(loader, parameterResolver),
                DataSourceSettings: SummarizeDataSourceSettings(loader, cancellationToken),
                OverrideSettings: _loaderOverrideSettingSummaryProvider.SummarizeSettings(loader.OverrideSettings),
                FilterSettings: _loaderClauseSettingSummaryProvider.SummarizeSettings(parameterResolver, loader.FilterSettings),
                GlobalDateFilterSettings: _loaderGlobalDateFilterSettingsSummaryFactory.CreateSummary(_model, loader.GlobalDateFilterSettings)
            );
        }

        /// <summary>
        /// The parameters are the ones the SQL expression resolver finds in the query text. Each
        /// one is summarized in the order returned, and the list is materialized at once, so the
        /// summary does not re-run the lookup.
        /// </summary>
        private IReadOnlyList<ParameterSettingSummary> SummarizeQueryParameters(IFromDataSourceQueryLoader loader, IParameterResolver parameterResolver)
        {
            return _sqlExpressionParameterResolver
                .GetParameters(parameterResolver, loader.Query)
                .Select(p => _parameterSettingSummaryProvider.SummarizeSettings(p))
                .ToList();
        }

        private IReadOnlyList<ISDataSourceSetting> SummarizeDataSourceSettings(
            IFromDataSourceQueryLoader loader,
            CancellationToken cancellationToken)
        {
            // The reference is resolved to the actual data source because effective settings
            // combine its own settings with the loader's overrides.
            var dataSource = loader.DataSource.Resolve();

            var effectiveSettings = _effectiveOverridableDataSourceSettingsProvider.GetOverrideSettingsForDataSource(
                dataSource,
                loader.DataSourceSettingsOverrides,
                cancellationToken);
            
            // Sorting by key makes the summary's order independent of the order in which the
            // summary provider yields settings.
            return _dataSourceSettingsSummaryProvider
                .SummarizeSettings(effectiveSettings.Settings)
                .OrderBy(kv => kv.Key)
                .ToList();
        }
    }
}
