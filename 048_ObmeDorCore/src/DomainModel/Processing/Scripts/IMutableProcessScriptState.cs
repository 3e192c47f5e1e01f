/*
 * Holds the settable state behind a mutable process script: its name, SQL statement, script type,
 * enabled and log flags, and its dependencies on pipelines and on other scripts.
 */
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IMutableProcessScriptState
:
    IDomainState,
    IHasDomainId
{
    string Name { get; set; }
    IProcessScriptSqlStatementState Statement { get; set; }
    ProcessScriptId ProcessScriptId { get; }
    /// <summary>
    /// ProcessScriptId has no setter in this interface, so a new id comes through this call
    /// instead.
    /// </summary>
    void RegenerateId();
    ScriptType ScriptType { get; set; }
    IReadOnlyList<IProcessScriptPipelineReferenceState> ExplicitPipelineDependencies { get; set; }
    bool DependsOnAllPipelines { get; set; }
    IReadOnlyList<IMutableProcessScriptReferenceState> ScriptDependencies { get; set; }
    bool IsEnabled { get; set; }
    bool ShowInLog { get; set; }
}
