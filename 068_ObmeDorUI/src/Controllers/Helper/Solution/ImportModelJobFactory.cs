/*
 * Creates an ImportModelJob for the given module names and passes it this factory's lifetime
 * scope, from which the job opens its nested scope.
 */
using System.Collections.Generic;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class ImportModelJobFactory : IImportModelJobFactory
{
    private readonly ILifetimeScope _scope;

    public ImportModelJobFactory(ILifetimeScope scope)
    {
        _scope = scope;
    }
        
    public ImportModelJob CreateJob(IReadOnlyList<string> moduleNames)
    {
        return new ImportModelJob(_scope, moduleNames);
    }
}
