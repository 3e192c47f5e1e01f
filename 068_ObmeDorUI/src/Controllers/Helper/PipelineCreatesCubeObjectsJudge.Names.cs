using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper;

// The dimension and measure checks PipelineCreatesCubeObjects calls (in no file): the pipeline's generated names,
// looked up once per pipeline into the judge's caches, matched case-insensitively against the listed names, as
// PipelineGeneratesMeasureGroup matches its one generated name.
public partial class PipelineCreatesCubeObjectsJudge
{
    private bool PipelineGeneratesDimension(IPipeline pipeline, IReadOnlyList<CaseInsensitiveCubeObjectName> dimensions)
        => GeneratesAny(Cached(_pipelineDimensions, pipeline, _dimensionNameProvider.DimensionNames), dimensions);

    private bool PipelineGeneratesMeasure(IPipeline pipeline, IReadOnlyList<CaseInsensitiveCubeObjectName> measures)
        => GeneratesAny(Cached(_pipelineMeasures, pipeline, _measureNamesProvider.MeasureNames), measures);

    private static IEnumerable<string> Cached(IDictionary<IPipeline, IEnumerable<string>> cache, IPipeline pipeline,
        System.Func<IPipeline, IEnumerable<string>> names)
    {
        if (!cache.TryGetValue(pipeline, out var generated))
        {
            generated = names(pipeline).ToList();
            cache[pipeline] = generated;
        }

        return generated;
    }

    private static bool GeneratesAny(IEnumerable<string> generated, IReadOnlyList<CaseInsensitiveCubeObjectName> listed)
        => generated.Any(name => listed.Contains(new CaseInsensitiveCubeObjectName(name)));
}
