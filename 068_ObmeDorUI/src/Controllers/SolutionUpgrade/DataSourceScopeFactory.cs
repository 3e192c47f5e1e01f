#nullable enable
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.UI.Commands;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Models;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

/// <summary>
/// Needed to create data source scopes that have all of the needed types registered
/// </summary>
public class DataSourceScopeFactory
{
  private readonly ILifetimeScope parentScope;

  public DataSourceScopeFactory(ILifetimeScope parentScope)
  {
    this.parentScope = parentScope;
  }

  /// <summary>
  /// Creates a lifetime scope for the provided data source
  /// </summary>
  public ILifetimeScope Create(DataSourceResource dataSourceResource)
  {
    // Each call opens a new child scope, and the caller owns it and must dispose it.
    return parentScope
      .BeginLifetimeScope(builder => CreateDataSourceScope(builder, dataSourceResource));
  }

  private static void CreateDataSourceScope(ContainerBuilder builder, DataSourceResource dataSourceResource)
  {
    // The resource is registered both as its own type and as the base Resource, so services
    // resolving either one get this data source.
    builder.RegisterInstance(dataSourceResource).As<DataSourceResource>().As<Resource>();
    builder.RegisterType<DataSourceResourceView>().As<IResourceViewInfo>();
    builder.RegisterResourceRuleSet<IDataSourceWithDependenciesRuleSet>();
    builder.RegisterType<DomainResourceBackgroundValidationModule<IDataSourceState>>().As<IBackgroundValidationModule>();
    builder.RegisterModule<ModellerSessionModule>();
    builder.RegisterModule<ModelModule>();

    // Overriding with the full configured data source, if we don't then DataSourceProvider is going to create
    // an error data source and Source will be null, meaning that everything will bug out
    builder.Register(c => c.Resolve<IDataSourceHydrater>().Hydrate(c.Resolve<DataSourceResource>(), c.Resolve<IAdditionalDataSourcesProvider>()))
           .As<IMutableParameterProvider>()
           .As<IParameterProvider>()
           .As<IConfiguredDataSource>()
           .InstancePerLifetimeScope();

    // Profile settings come from the hydrated data source, so resolving them triggers the
    // hydration.
    builder.Register(c => c.Resolve<IConfiguredDataSource>().ProfileSettings).As<ProfileSettings>();

    // These two are different instances to IRepositoryFactory.Default
    // We need a single instance per-data source clearly
    builder.Register(c => c.Resolve<IRepositoryFactory>().CreateForResource(c.Resolve<DataSourceResource>()))
           .As<IRepository>()
           .As<IResourceResolver>()
           .InstancePerLifetimeScope();
    // Needed for <see cref="CommandContext" />
    builder.RegisterType<ModelSubResourceModelViewModel>().As<IModelViewModel>();

    // The provider and mutator are registered inside the child scope so they resolve the overrides
    // above instead of the parent scope's registrations.
    builder.RegisterType<DataSourceProvider>().As<IDataSourceProvider>();
    builder.RegisterType<DataSourceSettingsMutator>().As<IDataSourceSettingsMutator>();
  }
}
