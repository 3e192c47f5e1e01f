/*
 * Hands out PNG generator applications from a pool through a pooled resource context.
 */
using Pelvazo.Pooling;

namespace GarmeFen.Portal.Printing.Phantom
{
    public interface IPhantomPngGeneratorApplicationResourcePool
    {
        IPooledResourceContext<PhantomPngGeneratorApplication> GetResourceContext();
    }
}
