/*
 * Hands out measurement apps from a pool through a pooled resource context.
 */
using Pelvazo.Pooling;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public interface IPhantomMeasurementAppResourcePool
    {
        IPooledResourceContext<PhantomMeasurementApp> GetResourceContext();
    }
}
