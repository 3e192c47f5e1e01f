/*
 * A placeholder node carrying the ConfigurePipelinesFromData code, the same code
 * ConfigurePipelinesFromDataJobViewModel reports. It is built from the process-added-pipelines
 * job, which it passes to the base as its dependency.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class ConfigurePipelinesFromDataJobPlaceholderViewModel : PlaceholderJobViewModel
    {
        public ConfigurePipelinesFromDataJobPlaceholderViewModel(IProcessAddedPipelinesJob dependencyJob)
            : base(dependencyJob)
        {
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.ConfigurePipelinesFromData; }
        }
    }
}
