using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public interface IParallelContext
{
    ParallelOptions Options { get; }
    /// <summary>
    /// Settable, so cancelling and replacing the source affects later parallel runs sharing this
    /// context.
    /// </summary>
    CancellationTokenSource Source { get; set; }
}
