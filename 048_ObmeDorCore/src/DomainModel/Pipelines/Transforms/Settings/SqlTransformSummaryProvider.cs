/*
 * Builds a summary of SQL transform settings for one pipeline. It first hydrates the settings,
 * then resolves the pipeline's parameters and extracts those the hydrated statement text uses. It
 * then combines column summaries, parameter summaries and a statement summary. These steps must
 * run in this order: parameters are read from the hydrated statement, not from the raw settings.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    /// <summary>
    /// Generates a human-readable description of sql settings
    /// </summary>
    public class SqlTransformSummaryProvider : ISqlTransformSummaryProvider
    {
        private ISqlExpressionParametersResolver _sqlExpressionParametersResolver;
        private IPipelineReferenceFactory _pipelineReferenceFactory;
        private ParameterSettingSummaryProvider _parameterSettingSummaryProvider;
        private SqlCommonSettingSummaryProvider _sqlColumnSettingsSummaryProvider;
        private SqlStatementSettingSummaryProvider _sqlStatementSettingsSummaryProvider;
        private ISqlStatementSettingsHydrater _sqlStatementSettingsHydrater;
        private IPipelineParametersProvider _pipelineParametersProvider;

        /// <summary>
        /// Don't manually construct this type. Instead, obtain instances from the container
        /// </summary>
        public SqlTransformSummaryProvider(ISqlExpressionParametersResolver sqlExpressionParametersResolver, IPipelineReferenceFactory pipelineReferenceFactory, ParameterSettingSummaryProvider parameterSettingSummaryProvider, SqlCommonSettingSummaryProvider sqlColumnSettingsSummaryProvider, SqlStatementSettingSummaryProvider sqlStatementSettingsSummaryProvider, ISqlStatementSettingsHydrater sqlStatementSettingsHydrater, IPipelineParametersProvider pipelineParametersProvider)
        {
            _sqlExpressionParametersResolver = sqlExpressionParametersResolver;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _parameterSettingSummaryProvider = parameterSettingSummaryProvider;
            _sqlColumnSettingsSummaryProvider = sqlColumnSettingsSummaryProvider;
            _sqlStatementSettingsSummaryProvider = sqlStatementSettingsSummaryProvider;
            _sqlStatementSettingsHydrater = sqlStatementSettingsHydrater;
            _pipelineParametersProvider = pipelineParametersProvider;
        }

        public IWarehouseTransformSettingSummary SummarizeSettings(IPipeline pipeline, SqlStatementSettings settings)
        {
            // Hydration must come first, because the parameter lookup below reads the statement
            // text from the hydrated result.
            var hydratedSettings = _sqlStatementSettingsHydrater.Hydrate(settings, _pipelineReferenceFactory);

            // Built per call because the available parameters depend on the pipeline passed in.
            var parameterResolver = new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline));

            var parameters = _sqlExpressionParametersResolver.GetParameters(parameterResolver, hydratedSettings.SqlStatement.Statement);

            // Column summaries come from the raw settings, while the statement summary uses the
            // hydrated statement. Each ToList evaluates its list immediately, in source order.
            return new SqlStatementSettingsSettingSummary(
                settings.ColumnSettings.Select(m => _sqlColumnSettingsSummaryProvider.SummarizeSettings(m)).ToList(),
                parameters.Select((p) => { return _parameterSettingSummaryProvider.SummarizeSettings(p); })
                        .ToList(),
                _sqlStatementSettingsSummaryProvider.SummarizeSettings(hydratedSettings.SqlStatement));
        }
    }
}
