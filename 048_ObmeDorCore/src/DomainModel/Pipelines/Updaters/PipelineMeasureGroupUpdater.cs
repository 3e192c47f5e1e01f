/*
 * Turns a pipeline's measure group on or off by setting its analytics flag. When the pipeline has
 * a history step, it then asks the reporting-format setter to put that step into SCD format.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class PipelineMeasureGroupUpdater : IPipelineMeasureGroupUpdater
    {
        private readonly IHistoryReportingFormatSetter _historyReportingFormatSetter;
        private readonly IHistoryStepProvider historyStepProvider;

        public PipelineMeasureGroupUpdater(IHistoryReportingFormatSetter historyReportingFormatSetter,
                                           IHistoryStepProvider historyStepProvider)
        {
            this._historyReportingFormatSetter = historyReportingFormatSetter;
            this.historyStepProvider = historyStepProvider;
        }

        public void EnableMeasureGroup(IPipeline pipeline)
        {
            pipeline.Analytics.MeasureGroupAnalytics.Enabled = true;
            IfHistoryStepExists(pipeline, step => _historyReportingFormatSetter.ConfigureScd(pipeline, step));
        }

        public void DisableMeasureGroup(IPipeline pipeline)
        {
            pipeline.Analytics.MeasureGroupAnalytics.Enabled = false;
            // Disabling also targets SCD rather than another format. If the step is already in SCD
            // format, the setter does nothing.
            IfHistoryStepExists(pipeline, step => _historyReportingFormatSetter.ConfigureScd(pipeline, step));
        }

        private void IfHistoryStepExists(IPipeline pipeline,
                                         Action<IHistoryStep> action)
        {
            var historyStep = historyStepProvider.GetHistoryStep(pipeline);
            // A null result means the pipeline has no history step, and then only the flag
            // changes.
            if (historyStep != null)
            {
                action(historyStep);
            }
        }
    }
}
