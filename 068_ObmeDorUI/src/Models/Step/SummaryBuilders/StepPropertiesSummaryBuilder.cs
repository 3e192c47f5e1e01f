/*
 * Turns a pipeline step's state into the property rows shown in its summary, always starting with
 * a localized step-kind row. Build dispatches on the step variant through Match: most kinds give
 * only that row, while history, REST and forecasting steps add rows read from their settings. REST
 * rows after the first two come from the injected RestStepPropertiesSummaryBuilder.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.UI.Client.PipelineResource.TaskPane;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Step.Rest;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    /// <summary>
    /// Registered through Autofac attributes as one shared instance exposed as
    /// IStepPropertiesSummaryBuilder. Its only state is the injected REST builder.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IStepPropertiesSummaryBuilder) })]
    public class StepPropertiesSummaryBuilder : IStepPropertiesSummaryBuilder
    {
        private readonly RestStepPropertiesSummaryBuilder _restStepPropertiesSummaryBuilder;

        public StepPropertiesSummaryBuilder(RestStepPropertiesSummaryBuilder restStepPropertiesSummaryBuilder)
        {
            _restStepPropertiesSummaryBuilder = restStepPropertiesSummaryBuilder;
        }

        // Match takes one lambda per step variant in a fixed order. Both initial variants report
        // Initial, and a plain mapping step reports Basic.
        public IEnumerable<PropertyRowNode> Build(IStepState step) => step.Match(
            initialMapping    => new[] { StepTypeNode(StepType.Initial) },
            initialPassthrough => new[] { StepTypeNode(StepType.Initial) },
            mapping           => new[] { StepTypeNode(StepType.Basic) },
            sql               => new[] { StepTypeNode(StepType.Sql) },
            union             => new[] { StepTypeNode(StepType.Union) },
            aggregate         => new[] { StepTypeNode(StepType.Aggregate) },
            unpivot           => new[] { StepTypeNode(StepType.Unpivot) },
            history           => BuildHistoryStepRowNodes(history),
            commonOutputStep  => new[] { StepTypeNode(StepType.CommonOutput) },
            classification    => new[] { StepTypeNode(StepType.Classification) },
            rest              => BuildRestStepRowNodes(rest),
            forecasting       => BuildForecastingStepRowNodes(forecasting)
        );

        // Rows are produced lazily with yield, so the settings are read only when the result is
        // enumerated. The order is kind, reporting format, then the history table's physical name.
        private static IEnumerable<PropertyRowNode> BuildHistoryStepRowNodes(HistoryStepState step)
        {
            // The scd variant is shown as None, while compensating and snapshot map to their own
            // formats.
            var historyReportingFormat = step.ReportingSettings.Match(
                scd => HistoryReportingFormat.None,
                compensating => HistoryReportingFormat.Compensating,
                snapshot => HistoryReportingFormat.Snapshotting
            );

            yield return StepTypeNode(StepType.History);

            yield return new PropertyRowNode(
                PipelineTaskPaneText.HistoryReportingFormat,
                new ValueNode(historyReportingFormat.GetLocalized())
            );

            yield return new PropertyRowNode(
                PipelineTaskPaneText.Label_HistoryTableName,
                new ValueNode(step.HistoryTableId.PhysicalName)
            );
        }

        private IEnumerable<PropertyRowNode> BuildRestStepRowNodes(RestStepState step)
        {
            // The kind row and endpoint-type row are placed first, so the REST builder's rows
            // always follow them.
            var propertyNodes = new List<PropertyRowNode>
            {
                StepTypeNode(StepType.Rest),
                new PropertyRowNode(
                    PipelineText.Label_ExternalLookup,
                    new ValueNode(RestEndpointViewTypeHelper.FromEndpointType(step.RestSettings.RestEndpointType).GetLocalized())),
            };

            propertyNodes.AddRange(_restStepPropertiesSummaryBuilder.RestStepProperties(step));

            return propertyNodes;
        }

        // A missing time or value column gives an empty value cell rather than null. For example,
        // no InputTimeColumn yields a Time row with empty text.
        private static IEnumerable<PropertyRowNode> BuildForecastingStepRowNodes(ForecastingStepState step) => new[]
        {
            StepTypeNode(StepType.Forecasting),
            new PropertyRowNode(ForecastingViewText.TimeColumn, new ValueNode(step.ForecastingSettings.InputTimeColumn?.Name ?? string.Empty)),
            new PropertyRowNode(ForecastingViewText.ValueColumn, new ValueNode(step.ForecastingSettings.ValueColumn?.Name ?? string.Empty))
        };

        // Every branch of Build uses this, so the kind row has the same label and a localized
        // value for all steps.
        private static PropertyRowNode StepTypeNode(StepType stepType)
            => new PropertyRowNode(PipelineText.Step_Kind, new ValueNode(stepType.GetLocalized()));
    }
}
