/*
 * Wraps a drop-warehouse job as a tree node. It yields one exception message when the job recorded
 * a warehouse exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class DropWarehouseJobViewModel : JobViewModel
{
    private readonly DropWarehouseJob _dropWarehouseJob;

    public DropWarehouseJobViewModel(DropWarehouseJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _dropWarehouseJob = job;
    }

    public override string Id => GetType().ToString();

    /// <summary>
    /// Code comes from CommonJobCode rather than InitializeModelJobCode, unlike the creation steps
    /// beside it.
    /// </summary>
    public override Enum Code => CommonJobCode.DropWarehouse;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            if (_dropWarehouseJob.WarehouseException != null)
            {
                yield return new JobExceptionViewModel(_dropWarehouseJob.WarehouseException, Id);
            }
        }
    }
}
