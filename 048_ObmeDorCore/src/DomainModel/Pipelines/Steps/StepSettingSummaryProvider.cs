/*
 * Collects a summary of a step's warehouse transform settings. The step's transforms yield a
 * sequence of pairs, given the template reference hydrater, and each pair is summarized together
 * with the pipeline, its first item passed before the pipeline and its second after.
 */
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Generates a <see cref="StepSettingSummary"/>.
/// </summary>
public class StepSettingSummaryProvider
{
    private readonly WarehouseTransformSettingSummaryProvider _warehouseTransformSettingSummaryProvider;
    private readonly IStepTransforms                          _stepTransforms;
    /// <summary>
    /// Not used directly; it is passed to PreTransformSchemas on every call.
    /// </summary>
    private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;

    public StepSettingSummaryProvider(WarehouseTransformSettingSummaryProvider warehouseTransformSettingSummaryProvider,
                                      IStepTransforms                          stepTransforms,
                                      ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
    {
        _warehouseTransformSettingSummaryProvider = warehouseTransformSettingSummaryProvider;
        _stepTransforms                           = stepTransforms;
        _templateReferenceHydrater                = commonOutputStepTemplateReferenceHydrater;
    }

    /// <summary>
    /// Summarizes the settings for the <see cref="IStep"/> and its pipeline.
    /// </summary>
    public StepSettingSummary SummarizeSettings(IStep step, IPipeline pipeline)
    {
        // ToList runs the whole query now, so every summary is built before the result is
        // returned, in the order the pairs arrive; no pairs gives an empty list.
        IReadOnlyList<IWarehouseTransformSettingSummary> warehouseTransforms = _stepTransforms
                                                                              .PreTransformSchemas(step, _templateReferenceHydrater)
                                                                              .Select(s => _warehouseTransformSettingSummaryProvider
                                                                                         .SummarizeSettings(s.Item1, pipeline, s.Item2))
                                                                              .ToList();

        return new StepSettingSummary(warehouseTransforms);
    }

}
