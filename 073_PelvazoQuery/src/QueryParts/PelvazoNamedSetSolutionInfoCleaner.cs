using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Autofac instantiated class that "cleans" <see cref="PelvazoNamedSet"/>s during a compress. (Removes potentially sensitive information.)
    /// </summary>
    [SingleInstance(As = new [] {typeof (ISolutionInfoCleaner<PelvazoNamedSet>)})]
    public class PelvazoNamedSetSolutionInfoCleaner : ISolutionInfoCleaner<PelvazoNamedSet>
    {
        // Completes synchronously and does not observe the cancellation token.
        public Task<bool> Clean(PelvazoNamedSet resource, CancellationToken cancellationToken)
        {
            return Task.FromResult(resource.CleanMappingFunctions());
        }
    }
}
