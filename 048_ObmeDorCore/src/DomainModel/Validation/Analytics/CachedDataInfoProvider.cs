/*
 * Returns profiling data info for a column from the pipeline's final stage. That is the last step
 * when steps exist, otherwise the loader.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    public class CachedDataInfoProvider : ICachedDataInfoProvider
    {
        private readonly IPipeline _pipeline;

        public CachedDataInfoProvider(IPipeline pipeline)
        {
            _pipeline = pipeline;
        }

        public ColumnDataInfo GetDataInfo(ColumnId columnId)
        {
            // With no steps, the loader's data is the pipeline output. Otherwise the last step's
            // info is used.
            if (!_pipeline.Steps.Any()) return _pipeline.Loader.DataInfo[columnId];

            return _pipeline.Steps.Last().DataInfo[columnId];
        }
    }
}
