/*
 * Turns a JSON command string into a command object and runs it on the command stack, and passes
 * undo and redo straight to that stack.
 */
using System;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Presentation.Commands;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Commands.Serialization;

namespace GarmeFen.Portal;

/// <summary>
/// Autofac creates a new runner for each resolve.
/// </summary>
[InstancePerDependency]
public class SerializedCommandRunner : ISerializedCommandRunner
{
  private ICommandJsonSerializer _jsonSerializer;
  private CommandStack _commandStack;

  public SerializedCommandRunner(ICommandJsonSerializer jsonSerializer, CommandStack commandStack)
  {
    _jsonSerializer = jsonSerializer;
    _commandStack = commandStack;
  }

  public Task Execute(string serializedCommand)
  {
    var command = _jsonSerializer.Deserialize<ICommandBase>(serializedCommand);

    // The async case is tested first, so a command implementing both interfaces runs as async; any
    // other type throws.
    return command switch
    {
      IAsyncCommand asyncCommand => _commandStack.Execute(asyncCommand),
      ICommand        syncCommand  => _commandStack.Execute(syncCommand),
      _                            => throw new ArgumentOutOfRangeException()
    };
  }

  public Task Undo()
  {
    return _commandStack.Undo();
  }

  public Task Redo()
  {
    return _commandStack.Redo();
  }
}
