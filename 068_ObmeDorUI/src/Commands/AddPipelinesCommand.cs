/*
 * Parses the selected table ids into options and hands them to a background runner that adds the
 * pipelines.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.UICore;
using ObmeDor.UI.Jobs;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

internal class AddPipelinesCommand(IModellerViewScopedBackgroundRunner addPipelinesBackgroundRunner) : ICommand
{
  public string? ProgressDispatchId { get; set; }

  public IEnumerable<string>? SelectedTableIds { get; set; }

  public void Execute()
  {
    // SelectedTableIds must be set first, and a malformed id throws during parsing, before the
    // runner is started.
    var options = new AddPipelinesOptions(SelectedTableIds!.Select(VirtualTableId.Parse).ToList());

    addPipelinesBackgroundRunner.Run<AddPipelinesRunner, AddPipelinesRunnerConfig>(
      new AddPipelinesRunnerConfig(options, ProgressDispatchId));
  }

  public void Revert()
  {
  }
}
