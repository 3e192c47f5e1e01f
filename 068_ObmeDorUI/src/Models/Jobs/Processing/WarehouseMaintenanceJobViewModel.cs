/*
 * Wraps a warehouse maintenance job as a tree node. The node yields one exception message when the
 * job recorded an exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class WarehouseMaintenanceJobViewModel : JobViewModel
{
    private readonly IWarehouseMaintenanceJob _job;

    public WarehouseMaintenanceJobViewModel(IWarehouseMaintenanceJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _job = job;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => ProcessModelJobCode.WarehouseMaintenance;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // A null Exception leaves Messages empty. Otherwise the single entry is keyed by Id,
            // the full type name.
            if (_job.Exception != null)
            {
                yield return new JobExceptionViewModel(_job.Exception, Id);
            }
        }
    }
}
