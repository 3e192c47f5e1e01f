/*
 * Bundles a CancellationTokenSource with ParallelOptions capped at the given degree of
 * parallelism.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public class ParallelContext : IParallelContext {

    public ParallelOptions Options { get; }
    public CancellationTokenSource Source { get; set; }

    public ParallelContext(int mdop) {
        this.Source = new CancellationTokenSource();
        // ParallelOptions accepts -1 for no limit and throws ArgumentOutOfRangeException for 0 or
        // for values below -1.
        this.Options = new ParallelOptions{CancellationToken = default, MaxDegreeOfParallelism = mdop };
    }
}
