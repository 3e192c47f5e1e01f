/*
 * Has the same CopyNonRestoredData signature as INonRestoredResourceDataCopier, in another
 * namespace and tagged with RegisterAllImplementations.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    [RegisterAllImplementations]
    public interface INonRestoredDataCopier
    {
        Task CopyNonRestoredData(Resource current, Resource restored, CancellationToken cancellationToken);
    }
}
