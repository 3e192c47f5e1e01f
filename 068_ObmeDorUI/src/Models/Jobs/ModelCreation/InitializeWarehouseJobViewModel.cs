/*
 * Builds a tree node for a warehouse-initialization job. The node's children are a
 * create-warehouse node and, when present, a pre-structure scripts node. That scripts node takes
 * the process-script factory, which creates its per-script children.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Helper.Warehouse;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class InitializeWarehouseJobViewModel : JobViewModel
{
    private readonly IInitializeWarehouseJob _initializeWarehouseJob;
    private readonly IProcessScriptJobViewModelFactory _processViewModelFactory;
    private readonly ITimeFormatter _timeFormatter;

    public InitializeWarehouseJobViewModel(IInitializeWarehouseJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processViewModelFactory)
        : base(job, timeFormatter)
    {
        _timeFormatter = timeFormatter;
        _initializeWarehouseJob = job;
        _processViewModelFactory = processViewModelFactory;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.InitializeWarehouse;

    public override IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get
        {
            // The create-warehouse child is yielded first and without a null check, unlike the
            // optional warehouse step in InitializeModelJobViewModel.
            yield return new CreateWarehouseJobViewModel(_initializeWarehouseJob.CreateWarehouseJob, _timeFormatter);
            // A null StructureScriptsJob leaves one child. Unlike the configure-model path, a
            // scripts job with an empty script list still gets its node here.
            if (_initializeWarehouseJob.StructureScriptsJob != null)
            {
                yield return new PreStructureProcessScriptsJobViewModel(
                    _initializeWarehouseJob.StructureScriptsJob, _timeFormatter, _processViewModelFactory);
            }
        }
    }
}
