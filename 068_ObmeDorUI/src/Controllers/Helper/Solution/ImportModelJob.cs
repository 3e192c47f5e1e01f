/*
 * Imports the model for a chosen set of modules. It opens a nested lifetime scope from the
 * injected one, registers the module names and the module and resource providers there, and
 * resolves ModelImporter from that scope. The nested scope is disposed when PerformAction returns,
 * so these registrations apply to this import only.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.SolutionUpgrade;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class ImportModelJob : Job
{
    private readonly ILifetimeScope _scope;
    private readonly IReadOnlyList<string> _moduleNames;

    public ImportModelJob(ILifetimeScope scope, IReadOnlyList<string> moduleNames)
    {
        _scope = scope;
        _moduleNames = moduleNames;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Skip;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        using var scope = _scope.BeginLifetimeScope(builder =>
        {
            builder
                .RegisterInstance(new SpecifiedModules(_moduleNames))
                .As<IModulesToDeploy>();

            builder
                .RegisterType<RequiredModulesProvider>()
                .As<IRequiredModulesProvider>()
                .SingleInstance();

            builder
                .RegisterType<SolutionResourcesForSelectedModules>()
                .As<ISolutionResourcesForSelectedModules>()
                .SingleInstance();
        });

        // ModelImporter is resolved from the nested scope rather than _scope, so it sees the
        // registrations above.
        scope.Resolve<ModelImporter>().ImportModel();
    }
}
