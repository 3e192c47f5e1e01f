/*
 * Wraps a warehouse-creation job as a tree node. It reports the job's warehouse exception as a
 * single message and otherwise has no messages.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Helper.Warehouse;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class CreateWarehouseJobViewModel : JobViewModel
{
    private readonly ICreateWarehouseJob _createWarehouseJob;

    public CreateWarehouseJobViewModel(ICreateWarehouseJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _createWarehouseJob = job;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.CreateWarehouse;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // Only WarehouseException is checked here, so no other failure on the job produces a
            // message in this node.
            if (_createWarehouseJob.WarehouseException != null)
            {
                yield return new JobExceptionViewModel(_createWarehouseJob.WarehouseException, Id);
            }
        }
    }
}
