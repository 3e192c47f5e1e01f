/*
 * Creates ICubeSecurityHashes from an IAmoDataManager.
 */
using Pelvazo.Olap;
using Pelvazo.Olap.Amo;

namespace GarmeFen.Resources.Olap
{
    public interface ICubeSecurityHashesFactory
    {
        ICubeSecurityHashes SecurityHashes(IAmoDataManager amoDataManager);
    }
}
