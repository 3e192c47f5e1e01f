/*
 * Decides whether a pipeline produces any cube object named in a legacy set. It checks for a
 * matching dimension, then a matching measure group, then a matching measure, and stops at the
 * first match. Measure-group names come from the cube identifiers generator and are compared
 * through the same wrapper type as the listed names.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.UI.Controllers.Helper;

public partial class PipelineCreatesCubeObjectsJudge : IPipelineCreatesCubeObjectsJudge
{
    private readonly IDictionary<IPipeline, IEnumerable<string>> _pipelineDimensions;
    private readonly IDictionary<IPipeline, IEnumerable<string>> _pipelineMeasures;
    private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;
    private readonly IPipelineMeasureNamesProvider _measureNamesProvider;
    private readonly IPipelineDimensionNameProvider _dimensionNameProvider;

    public PipelineCreatesCubeObjectsJudge(
        ICubeIdentifiersGenerator cubeIdentifiersGenerator,
        IPipelineMeasureNamesProvider measureNamesProvider,
        IPipelineDimensionNameProvider dimensionNameProvider)
    {
        _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        _measureNamesProvider = measureNamesProvider;
        _dimensionNameProvider = dimensionNameProvider;
        // Both maps start empty for each judge instance and are keyed by the pipeline object, so
        // lookups depend on IPipeline's equality.
        _pipelineDimensions = new Dictionary<IPipeline, IEnumerable<string>>();
        _pipelineMeasures = new Dictionary<IPipeline, IEnumerable<string>>();
    }

    public bool PipelineCreatesCubeObjects(IPipeline pipeline, LegacyPipelineCubeObjects cubeObjects)
    {
        // Short-circuit OR: once one check returns true, the later checks are skipped, so a
        // dimension match never reaches the measure-group or measure checks.
        return PipelineGeneratesDimension(pipeline, cubeObjects.DimensionNames)
               || PipelineGeneratesMeasureGroup(pipeline, cubeObjects.MeasureGroupNames)
               || PipelineGeneratesMeasure(pipeline, cubeObjects.MeasureNames);
    }

    private bool
        PipelineGeneratesMeasureGroup(IPipeline pipeline,
            IReadOnlyList<CaseInsensitiveCubeObjectName> measureGroups)
    {
        // A pipeline with measure groups switched off can't create one, so the name generator is
        // not called.
        if (!pipeline.Analytics.MeasureGroupEnabled) return false;

        string generateMeasureGroupName =
            _cubeIdentifiersGenerator.GenerateMeasureGroupName(pipeline);
        // Contains compares by the wrapper's equality, which is why the generated name is wrapped
        // the same way as the listed measure-group names before the lookup.
        return measureGroups.Contains(new CaseInsensitiveCubeObjectName(generateMeasureGroupName));
    }
}
