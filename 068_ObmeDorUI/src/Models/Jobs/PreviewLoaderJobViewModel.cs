/*
 * Shows the loader preview of one pipeline as a tree node with the PreviewPipeline code. Its Id
 * includes the pipeline id, so previews of different pipelines stay distinct. It can report two
 * separate exceptions, one from the data source and one from the warehouse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class PreviewLoaderJobViewModel : JobViewModel
    {
        private IPreviewLoaderJob _job;

        public PreviewLoaderJobViewModel(IPreviewLoaderJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return GetType().ToString() + _job.Pipeline.Id; }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.PreviewPipeline; }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Each exception gets its own suffix on the Id, so both can be shown at once
                // without sharing a key. When both are set, two messages are yielded, the data
                // source one first.
                if (_job.DataSourceException != null)
                {
                    yield return new JobExceptionViewModel(_job.DataSourceException, Id + "LoaderDataSourceException");
                }

                if (_job.WarehouseException != null)
                {
                    yield return new JobExceptionViewModel(_job.WarehouseException, Id + "LoaderWarehouseException");
                }
            }
        }
    }
}
