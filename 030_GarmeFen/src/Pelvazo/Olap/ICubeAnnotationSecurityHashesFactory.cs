/*
 * Same signature as the native factory: it makes security hashes from an Amo data manager.
 */
using Pelvazo.Olap.Amo;

namespace Pelvazo.Olap
{
    public interface ICubeAnnotationSecurityHashesFactory
    {
        ICubeSecurityHashes SecurityHashes(IAmoDataManager amoDataManager);
    }
}
