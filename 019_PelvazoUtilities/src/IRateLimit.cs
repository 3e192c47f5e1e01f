using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Utilities
{
    public interface IRateLimit
    {
        /// <summary>Completes when requestSize more requests may go ahead.</summary>
        Task Limit(int requestSize, CancellationToken cancellationToken);
    }
}
