/*
 * Read-only view of a process script: its name, SQL statement, id and whether it shows in the log.
 */
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScript
:
    IDomainObject,
    IHasDomainId
{
    string Name { get; }
    SqlStatement Statement { get; }
    ProcessScriptId ProcessScriptId { get; }
    bool ShowInLog { get; }
}
