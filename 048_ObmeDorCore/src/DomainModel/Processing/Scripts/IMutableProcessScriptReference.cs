/*
 * Points at a mutable process script, exposing its id, name and validity and resolving to the
 * script itself.
 */
namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IMutableProcessScriptReference
:
    IDomainObjectReference
{
    IMutableProcessScript Resolve();

    bool IsValid { get; }

    ProcessScriptId ProcessScriptId { get; }

    string Name { get; }

    /// <summary>
    /// `new` hides the base interface's State with the mutable reference state type.
    /// </summary>
    new IMutableProcessScriptReferenceState State { get; }
}
