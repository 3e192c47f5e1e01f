using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Autofac instantiated class that "cleans" <see cref="PelvazoCalculatedMember"/>s during a compress. (Removes potentially sensitive information.)
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISolutionInfoCleaner<PelvazoCalculatedMember>) })]
    public class PelvazoCalculatedMemberSolutionInfoCleaner : ISolutionInfoCleaner<PelvazoCalculatedMember>
    {
        // Completes synchronously and does not observe the cancellation token. The result is true
        // when any mapping template default field was cleared.
        public Task<bool> Clean(PelvazoCalculatedMember resource, CancellationToken cancellationToken)
        {
            return Task.FromResult(resource.CleanMappingFunctions());
        }
    }
}
