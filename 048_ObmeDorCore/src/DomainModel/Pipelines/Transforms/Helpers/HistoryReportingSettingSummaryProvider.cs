using System;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.SummaryModel;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// Builds summaries for three kinds of history column settings: compensating, snapshotting and
    /// revision-date columns. A compensating summary lists the database names of the pipeline's
    /// measures that aggregate by sum. A snapshotting summary adds the date range of a related date
    /// pipeline and the model time-zone parameter, and a revision-date summary carries only that
    /// parameter. Column names come from the creating-output provider and parameter details from
    /// the parameter summary provider, while the resolver looks up the time-zone parameter afresh
    /// on every call.
    /// </summary>
    public class HistoryReportingSettingSummaryProvider
    {
        private readonly CreatingOutputColumnSettingSummaryProvider _creatingOutputColumnSettingSummaryProvider;
        private readonly ParameterSettingSummaryProvider _parameterSettingSummaryProvider;
        /// <summary>
        /// Nothing is cached from this resolver, so each summary reflects the time-zone parameter
        /// as it resolves at call time.
        /// </summary>
        private readonly IParameterResolver _parameterResolver;

        public HistoryReportingSettingSummaryProvider(
            CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider,
            ParameterSettingSummaryProvider parameterSettingSummaryProvider,
            IParameterResolver parameterResolver)
        {
            _creatingOutputColumnSettingSummaryProvider = creatingOutputColumnSettingSummaryProvider;
            _parameterSettingSummaryProvider = parameterSettingSummaryProvider;
            _parameterResolver = parameterResolver;
        }

        /// <summary>
        /// ToList captures the sum measures at call time, so later changes to the pipeline do not
        /// alter the summary. An empty list means the pipeline has no measures aggregated by sum.
        /// </summary>
        public HistoryCompensatingSettingsSummary SummarizeSettings(
            IPipeline pipeline,
            HistoryCompensatingColumnSettings settings)
        {
            return new HistoryCompensatingSettingsSummary(
                _creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings),
                GetSumMeasures(pipeline).Select(c => c.Name.Database.Value).ToList());
        }

        public HistorySnapshottingSettingsSummary SummarizeSettings(IHistorySnapshotDateColumnSettings settings)
        {
            // OrThrow makes a missing time-zone parameter fail with InvalidOperationException
            // rather than yield a summary without it.
            var timeZoneParameter = _parameterResolver.Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone))
                .OrThrow(new InvalidOperationException("Model time zone parameter not found"));

            return new HistorySnapshottingSettingsSummary(
                _creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings),
                CreateDateSettingsSummary(settings),
                _parameterSettingSummaryProvider.SummarizeSettings(timeZoneParameter));
        }

        public HistoryRevisionDateSettingsSummary SummarizeSettings(HistoryRevisionDateColumnSettings settings)
        {
            // This is the same lookup with the same failure as the snapshotting overload; the
            // revision summary has no column part.
            var timeZoneParameter = _parameterResolver.Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone))
                .OrThrow(new InvalidOperationException("Model time zone parameter not found"));

            return new HistoryRevisionDateSettingsSummary(
                _parameterSettingSummaryProvider.SummarizeSettings(timeZoneParameter));
        }

        /// <summary>
        /// Only measures whose analytics aggregation type is Sum are kept. The sequence is lazy and
        /// is read when the caller materializes it.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<IColumn> GetSumMeasures(IPipeline pipeline)
        {
            return pipeline.Measures().Where(c => c.MeasureAnalytics.AggregationType == Analytics.MeasureAggregationType.Sum);
        }

        /// <summary>
        /// Follows the date relationship to its resolved target and that target's primary key, then
        /// views it as a pipeline whose loader has date settings. If the relationship or its
        /// resolved target is null, the null-conditional chain yields null.
        /// </summary>
        private static HistoryDateSettingsSummary? CreateDateSettingsSummary(IHistorySnapshotDateColumnSettings settings)
        {
            var pipeline = settings.DateRelationship?.Resolve()?.ResolvePrimaryKey()
                .Safe(p => new Pipeline<Loaders.IFromDateSettingsLoader>(p));

            if (pipeline == null)
            {
                // No related date pipeline means the snapshotting summary has no date range rather
                // than failing.
                return null;
            }

            var dateSettings = pipeline.Loader.DateSettings;

            // Both ends use the yyyy-MM-dd pattern with the invariant culture, so the text does
            // not depend on the machine's locale. The end uses EffectiveLastDay, not a raw last
            // day.
            return new HistoryDateSettingsSummary(
                dateSettings.FirstDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                dateSettings.EffectiveLastDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }
    }
}
