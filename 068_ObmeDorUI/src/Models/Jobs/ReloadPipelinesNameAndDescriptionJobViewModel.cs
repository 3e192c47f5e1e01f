/*
 * Wraps the reload of pipeline names and descriptions as a tree node reporting
 * RefreshSchemaJobCode.ReloadPipelineNamesAndDescriptions. It takes the concrete job class rather
 * than an interface and keeps no reference to it. Its Id is the type name alone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class ReloadPipelinesNameAndDescriptionJobViewModel : JobViewModel
    {
        public ReloadPipelinesNameAndDescriptionJobViewModel(ReloadPipelinesNameAndDescriptionJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return GetType().ToString(); }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return RefreshSchemaJobCode.ReloadPipelineNamesAndDescriptions; }
        }
    }
}
