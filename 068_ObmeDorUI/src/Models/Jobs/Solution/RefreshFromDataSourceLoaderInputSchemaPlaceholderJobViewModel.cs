/*
 * Placeholder node for refreshing the pipelines' source schema, built from the refresh-pipelines
 * job and given the common refresh code.
 */
using System;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs.Solution;

public class RefreshFromDataSourceLoaderInputSchemaPlaceholderJobViewModel(IRefreshPipelinesJob dependency) : PlaceholderJobViewModel(dependency)
{
    public override Enum Code => CommonJobCode.RefreshPipelinesSourceSchema;
}
