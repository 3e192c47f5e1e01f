/*
 * Placeholder view model for a data-source model update job. It always reports the Initializing
 * code and the Running state, whatever the wrapped job is actually doing.
 */
using ObmeDor.UI.Jobs;
using System;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Controllers.Helper
{
    public class DataSourceModelUpdatePlaceholderJobViewModel<TUpdateJob> : PlaceholderJobViewModel
        where TUpdateJob : IJob
    {
        public DataSourceModelUpdatePlaceholderJobViewModel(DataSourceModelUpdateJob<TUpdateJob> dependency)
            : base(dependency)
        {
        }
        
        public override Enum Code => DataSourceModelUpdateJobCode.Initializing;
        
        public override JobStateViewModel State => JobStateViewModel.Running;
    }
}
