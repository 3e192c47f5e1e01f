/*
 * Declares the common shape of preview jobs: a bootstrap warehouse exception, the preview job
 * groups and the process script jobs for data scripts.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewJob : IJob
    {
        WarehouseException BootstrapException { get; }
        IEnumerable<PreviewJobGroup> PreviewJobGroups { get; }
        IEnumerable<IProcessScriptJob<IDataScript>> ProcessScriptJobs { get; }
    }

}
