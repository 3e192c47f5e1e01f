/*
 * Supplies the solution's role resources together with the resources they depend on. The list is
 * built once, on first access, inside a temporary solution resource scope. Each role is wrapped by
 * the import resource factory, the wrappers are fed to a dependency tree, and the resources of its
 * nodes are returned.
 */
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class SolutionRoleResources : ISolutionRoleResources
{
    private readonly ISolutionScopeBuilder _solutionScopeBuilder;

    private readonly Lazy<IReadOnlyList<Resource>> _roleResourcesAndDependencies;

    public SolutionRoleResources(ISolutionScopeBuilder solutionScopeBuilder)
    {
        _solutionScopeBuilder = solutionScopeBuilder;

        _roleResourcesAndDependencies = new Lazy<IReadOnlyList<Resource>>(BuildRoleResources);
    }

    private IReadOnlyList<Resource> BuildRoleResources()
    {
        // The scope is disposed when the block exits, so ToList must materialize the list inside
        // it. A lazy sequence would otherwise use services from a disposed scope.
        using (ILifetimeScope scope = _solutionScopeBuilder.BeginSolutionResourceScope())
        {
            ISolutionImportResourceFactory solutionImportResourceFactory = scope.Resolve<ISolutionImportResourceFactory>();
            return new DependencyTree<ISolutionImportResourceWrapper>(
                scope.Resolve<ISolutionModelResources>().RoleResources
                    .Select(resource => solutionImportResourceFactory.Create(resource.Id))
            ).Nodes
                .Select(r => r.Resource)
                .ToList();
        }
    }

    public IReadOnlyList<Resource> RoleResourcesAndDependencies => _roleResourcesAndDependencies.Value;
}
