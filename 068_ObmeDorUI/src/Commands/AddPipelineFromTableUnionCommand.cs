/*
 * Turns a request naming a primary table and further tables into union-pipeline options, then
 * queues them on the background runner. The runner then runs AddPipelinesRunner with those options
 * and the progress dispatch id. Revert does nothing.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;
class AddPipelineFromTableUnionCommand : ICommand
{
    private readonly IModellerViewScopedBackgroundRunner addPipelinesBackgroundRunner;

    public AddPipelineFromTableUnionCommand(IModellerViewScopedBackgroundRunner addPipelinesBackgroundRunner)
    {
        this.addPipelinesBackgroundRunner = addPipelinesBackgroundRunner;
    }

    public string ProgressDispatchId { get; set; }

    public string PrimaryTableId { get; set; }

    public IEnumerable<string> AdditionalTableIds { get; set; }

    public bool AllOtherTablesSelected { get; set; }

    public void Execute()
    {
        IAddPipelinesOptions options = this.CreateOptions();
        addPipelinesBackgroundRunner.Run<AddPipelinesRunner, AddPipelinesRunnerConfig>(new AddPipelinesRunnerConfig(options, ProgressDispatchId));
    }

    /// <summary>
    /// Both id properties are parsed here, before Run is called. AdditionalTableIds must not be
    /// null, because Select throws on a null source. An empty list gives an empty array, and
    /// ToArray fixes the parsed ids at this moment.
    /// </summary>
    private IAddPipelinesOptions CreateOptions() =>
        new AddUnionPipelineOptions(
            VirtualTableId.Parse(PrimaryTableId),
            new AdditionalTablesSelection(
                AdditionalTableIds.Select(VirtualTableId.Parse).ToArray(),
                AllOtherTablesSelected
            )
        );

    public void Revert() { }
}
