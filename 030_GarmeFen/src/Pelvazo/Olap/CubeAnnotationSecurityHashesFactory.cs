/*
 * Registered as a single instance, this factory builds cube security hashes from the annotation
 * info fetched through the given AMO data manager. It returns null when the cube has no security
 * annotation, so callers must handle a null result.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Olap.Amo;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(ICubeAnnotationSecurityHashesFactory) })]
    public class CubeAnnotationSecurityHashesFactory : ICubeAnnotationSecurityHashesFactory
    {
        public ICubeSecurityHashes SecurityHashes(IAmoDataManager amoDataManager)
        {
            var securityAnnotationInfo = amoDataManager.FetchSecurityAnnotationInfo();

            if (securityAnnotationInfo.SecurityAnnotationExists)
                return new CubeAnnotationSecurityHashes(securityAnnotationInfo);

            return null;
        }
    }
}
