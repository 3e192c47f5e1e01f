/*
 * Creates a new NativeCubeSecurityHashes on each call. Each call loads the database's security
 * members through the given AMO data manager, and one directory service is shared by all created
 * instances.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(INativeCubeSecurityHashesFactory) })]
    public class NativeCubeSecurityHashesFactory : INativeCubeSecurityHashesFactory
    {
        private IActiveDirectoryService activeDirectoryService;

        public NativeCubeSecurityHashesFactory(IActiveDirectoryService activeDirectoryService)
        {
            this.activeDirectoryService = activeDirectoryService;
        }

        public ICubeSecurityHashes SecurityHashes(Amo.IAmoDataManager amoDataManager)
        {
            return new NativeCubeSecurityHashes(amoDataManager.FetchDatabaseSecurityMembers(), activeDirectoryService);
        }
    }
}
