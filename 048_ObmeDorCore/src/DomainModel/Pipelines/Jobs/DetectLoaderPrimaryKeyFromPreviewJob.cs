/*
 * Finds a loader's primary key by previewing the loader first and then running key detection on
 * the data, as two children in that fixed order. ErrorBehavior is Fail.
 */
using System.Collections.Generic;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class DetectLoaderPrimaryKeyFromPreviewJob : AggregateJob, IDetectLoaderPrimaryKeyFromPreviewJob
    {
        public DetectLoaderPrimaryKeyFromPreviewJob(IPreviewLoaderJob previewLoaderJob, DetectLoaderPrimaryKeyFromDataJob detectLoaderPrimaryKeyFromDataJob)
        {
            PreviewLoaderJob = previewLoaderJob;
            DetectLoaderPrimaryKeyFromDataJob = detectLoaderPrimaryKeyFromDataJob;
        }

        public IPreviewLoaderJob PreviewLoaderJob { get; private set; }

        public DetectLoaderPrimaryKeyFromDataJob DetectLoaderPrimaryKeyFromDataJob { get; private set; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return PreviewLoaderJob;
                yield return DetectLoaderPrimaryKeyFromDataJob;
            }
        }
    }
}
