/*
 * Summarizes a loader that reads from another pipeline by recording only that source pipeline's id
 * as a Guid. It holds no state and is registered as a single shared instance.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class FromPipelineLoaderSettingSummaryProvider
    {
        public ILoaderSettingSummary SummarizeSettings(IFromPipelineLoader settings)
        {
            return new FromPipelineLoaderSettingSummary((Guid)settings.SourcePipeline.Id);
        }
    }
}
