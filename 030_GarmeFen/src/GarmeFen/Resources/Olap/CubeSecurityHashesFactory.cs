/*
 * Chooses cube security hashes from two factories: annotation-based hashes first, and native
 * hashes only when the annotation factory returns null. It is registered as one shared instance.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Olap;
using Pelvazo.Olap.Amo;

namespace GarmeFen.Resources.Olap
{
    [SingleInstance(As = new[] { typeof(ICubeSecurityHashesFactory) })]
    public class CubeSecurityHashesFactory : ICubeSecurityHashesFactory
    {
        private readonly ICubeAnnotationSecurityHashesFactory _cubeAnnotationSecurityHashesFactory;
        private readonly INativeCubeSecurityHashesFactory _nativeCubeSecurityHashesFactory;

        public CubeSecurityHashesFactory(ICubeAnnotationSecurityHashesFactory cubeAnnotationSecurityHashesFactory, INativeCubeSecurityHashesFactory nativeCubeSecurityHashesFactory)
        {
            _cubeAnnotationSecurityHashesFactory = cubeAnnotationSecurityHashesFactory;
            _nativeCubeSecurityHashesFactory = nativeCubeSecurityHashesFactory; 
        }
        
        public ICubeSecurityHashes SecurityHashes(IAmoDataManager amoDataManager)
        {
            // Because of the null-coalescing order, annotations win, and the native factory isn't
            // called at all when the annotation factory yields a result.
            return _cubeAnnotationSecurityHashesFactory.SecurityHashes(amoDataManager) ??
                   _nativeCubeSecurityHashesFactory.SecurityHashes(amoDataManager);
        }
    }
}
