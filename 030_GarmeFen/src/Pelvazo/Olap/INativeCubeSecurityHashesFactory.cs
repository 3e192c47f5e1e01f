/*
 * Makes cube security hashes from an Amo data manager, the same as the annotation factory.
 */
using Pelvazo.Olap.Amo;

namespace Pelvazo.Olap
{
    public interface INativeCubeSecurityHashesFactory
    {
        ICubeSecurityHashes SecurityHashes(IAmoDataManager amoDataManager);
    }
}
