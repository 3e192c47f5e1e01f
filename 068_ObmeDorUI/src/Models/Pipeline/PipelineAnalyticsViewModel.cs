/*
 * Exposes a pipeline's analytics settings as bindable properties that read from and write to the
 * wrapped pipeline's Analytics object, with no state of its own beyond the two injected
 * references. Turning on the dimension or the measure group also sets ForReporting to true on the
 * pipeline. Measure group changes go through the updater rather than through a flag.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Pipeline;

[UsedInTypeScript]
public class PipelineAnalyticsViewModel
{
    private readonly IPipeline _pipeline;
    private readonly IPipelineMeasureGroupUpdater _pipelineMeasureGroupUpdater;

    public PipelineAnalyticsViewModel(IPipeline pipeline, IPipelineMeasureGroupUpdater pipelineMeasureGroupUpdater)
    {
        _pipeline = pipeline;
        _pipelineMeasureGroupUpdater = pipelineMeasureGroupUpdater;
    }

    public bool DimensionEnabled
    {
        get => _pipeline.Analytics.DimensionEnabled;
        set
        {
            if (value)
            {
                // Enabling the dimension forces ForReporting on before the flag is stored;
                // disabling leaves ForReporting as it was.
                _pipeline.ForReporting = new ForReporting(true);
            }

            _pipeline.Analytics.DimensionEnabled = value;
        }
    }

    public bool LiteMode
    {
        get => _pipeline.Analytics.DimensionAnalytics.LiteMode;
        set => _pipeline.Analytics.DimensionAnalytics.LiteMode = value;
    }


    public bool MeasureGroupEnabled
    {
        get => _pipeline.Analytics.MeasureGroupEnabled;
        set
        {
            if (value)
            {
                _pipeline.ForReporting = new ForReporting(true);
                // ForReporting is set before the updater runs, and the return keeps the disable
                // call below from following an enable.
                _pipelineMeasureGroupUpdater.EnableMeasureGroup(_pipeline);

                return;
            }

            _pipelineMeasureGroupUpdater.DisableMeasureGroup(_pipeline);
        }
    }

    public bool AddCountMeasure
    {
        get => _pipeline.Analytics.CountMeasureEnabled;
        set => _pipeline.Analytics.CountMeasureEnabled = value;
    }

    public string CountMeasureName
    {
        get => _pipeline.Analytics.CountMeasureName.DefaultCultureValue;
        set => _pipeline.Analytics.CountMeasureName.SetDefaultCultureValue(value);
    }

    [CanBeNull]
    public string PrimaryKey
    {
        get => _pipeline.Analytics.PrimaryKeyColumnReference?.ColumnId.Value;
        // A null value clears the primary key; any other value is looked up as a column id in the
        // pipeline schema via GetColumnOrThrow.
        set => _pipeline.Analytics.SetPrimaryKeyColumn(value == null
            ? null
            : new LocalColumnReference(_pipeline.Schema.GetColumnOrThrow(new ColumnId(value))));
    }
}
