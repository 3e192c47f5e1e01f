/*
 * Creates child dependency-injection scopes in which resource lookups are served from the
 * solution's own model and analytics resources rather than from the parent's sources. Each call
 * builds a fresh disconnected resource set and restores the parent links among its resources. It
 * registers that set as the resource provider, along with the solution's model resource and a
 * single repository per scope that acts as the resource resolver. The caller owns the returned
 * scope and must dispose it.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.DataSource;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class SolutionScopeBuilder : ISolutionScopeBuilder
{
    private readonly ILifetimeScope parentScope;
    private readonly ISolutionResourcesProvider solutionResources;
    private readonly ISolutionModelResources modelResources;
    private readonly IDisconnectedResourceProviderFactory disconnectedResourceProviderFactory;
    private readonly IDisconnectedResourceParentRestorer parentRestorer;

    public SolutionScopeBuilder(
        ILifetimeScope scope,
        ISolutionResourcesProvider solutionResources,
        ISolutionModelResources modelResources,
        IDisconnectedResourceProviderFactory disconnectedResourceProviderFactory,
        IDisconnectedResourceParentRestorer parentRestorer)
    {
        this.parentScope = scope;
        this.solutionResources = solutionResources;
        this.modelResources = modelResources;
        this.disconnectedResourceProviderFactory = disconnectedResourceProviderFactory;
        this.parentRestorer = parentRestorer;
    }

    public ILifetimeScope BeginSolutionResourceScope()
    {
        // These registrations apply only to services resolved from the child scope; the parent
        // scope's registrations stay as they were.
        return parentScope.BeginLifetimeScope(b =>
        {
            //register a provider with our solution resources
            b.RegisterInstance(disconnectedResourceProviderFactory.Create(GetSolutionResourceSet()))
                .As<IResourceProvider>()
                .As<ISecureResourceProvider>();

            // The model resource is registered as both its concrete type and its interface, and is
            // also wrapped in a provider, so each of these lookups in the scope finds the
            // solution's model.
            b.RegisterInstance(modelResources.ModelResource)
                .As<ModelResource>().As<IModelResource>();

            b.RegisterInstance(new ModelResourceModelResourceProvider(modelResources.ModelResource))
                .As<IModelResourceProvider>();

            //resolve our service so that it uses the provider above
            b.RegisterType<Resources.Repository.Repository>().As<IResourceResolver>().SingleInstance();
        });
    }


    private DisconnectedResourceSet GetSolutionResourceSet()
    {
        // The set is rebuilt on every call, so each scope gets its own disconnected copy. No other
        // resources are added beyond the model and analytics ones.
        DisconnectedResourceSet dataRows = new DisconnectedResourceSet(
            new FullyLicensedPreparedResourceSet(
                solutionResources.ModelResources.Concat(solutionResources.AnalyticsResources), 
                Enumerable.Empty<Resource>()));

        // Parents are restored before the set reaches the provider factory, so child resources can
        // reach their parents through it.
        parentRestorer.RestoreParentsForChildren(dataRows.RootResources);

        return dataRows;
    }
}
