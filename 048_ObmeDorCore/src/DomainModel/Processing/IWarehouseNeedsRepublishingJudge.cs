/*
 * Declares deciding, from process options, whether the warehouse needs republishing.
 */
using System.Threading;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IWarehouseNeedsRepublishingJudge
    {
        bool NeedsRepublishing(ProcessOptions processOptions, CancellationToken cancellationToken);
    }
}
