/*
 * Declares a factory that builds security hashes from an AMO data manager.
 */
using Pelvazo.Olap.Amo;

namespace Pelvazo.Olap
{
    public interface ICubeSecurityHashesFactory
    {
        ICubeSecurityHashes SecurityHashes(IAmoDataManager amoDataManager);
    }
}
