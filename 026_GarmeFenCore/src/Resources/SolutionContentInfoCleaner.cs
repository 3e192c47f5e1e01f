using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Hands a resource to the ISolutionInfoCleaner&lt;T&gt; registered for its runtime type, as ResourcePersistHandler
    /// does for persist handlers; a type with no cleaner is left as it is and reports false.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ISolutionContentInfoCleaner) })]
    public class SolutionContentInfoCleaner : ISolutionContentInfoCleaner
    {
        private readonly ILifetimeScope parentScope;

        public SolutionContentInfoCleaner(ILifetimeScope parentScope)
        {
            this.parentScope = parentScope;
        }

        public Task<bool> Clean(Resource resource, CancellationToken cancellationToken) => CleanTyped((dynamic) resource, cancellationToken);

        private Task<bool> CleanTyped<T>(T resource, CancellationToken cancellationToken) where T : Resource =>
            parentScope.ResolveOptional<ISolutionInfoCleaner<T>>()?.Clean(resource, cancellationToken) ?? Task.FromResult(false);
    }
}
