using System.Collections.Generic;
using System.Reflection;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Serilog;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A container built as the portal builds 048's part of it (PortalContainerBuilderFactory): 048's attributed classes,
/// the naming conventions, then 048's Autofac modules as ModellerPlugin yields them. Each test registers the hosts' stand-ins.
/// </summary>
internal static class ModellerContainer
{
    public static AutofacContainerBuilder Builder()
    {
        var builder = new AutofacContainerBuilder();
        builder.RegisterAttributedClasses(typeof(IPipeline).Assembly);
        builder.DefaultRegistrations(new AssemblyList(typeof(IPipeline).Assembly));
        builder.RegisterModule(new ModellerCoreModule());
        builder.RegisterModule(new PipelineFactoryModule());
        builder.RegisterInstance<ILogger>(Serilog.Core.Logger.None);
        return builder;
    }

    private sealed class AssemblyList(params Assembly[] assemblies) : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies { get; } = assemblies;
    }
}
