/*
 * View model for SaveDataSourceAndPipelinesJob. Its Id is the runtime type's full name, and its
 * code is SaveDataSourceAndPipelines from DataSourceModelUpdateJobCode.
 */
using System;

using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Controllers.Helper;

public class SaveDataSourceAndPipelinesJobViewModel : JobViewModel
    {
    public SaveDataSourceAndPipelinesJobViewModel(SaveDataSourceAndPipelinesJob job, ITimeFormatter timeFormatter) : base(job, timeFormatter)
        {
        }

    public override string Id => GetType().ToString();

    public override Enum Code => DataSourceModelUpdateJobCode.SaveDataSourceAndPipelines;
    }
