/*
 * Immutable carrier of module names and dispatch id from CreateModelCommand to CreateModelRunner.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Commands;

public class CreateModelRunnerConfig
{
    public CreateModelRunnerConfig(IReadOnlyList<string> moduleNames, string dispatchId)
    {
        ModuleNames = moduleNames;
        DispatchId = dispatchId;
    }

    public IReadOnlyList<string> ModuleNames { get; }
    public string DispatchId { get; }
}
