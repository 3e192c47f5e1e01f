/*
 * Creates and stores the folder that a solution import goes into. The folder's Notes hold
 * serialized deployment data: the chosen modules plus an Uninitialized deployment state. When the
 * licensed-modules switch is off, or when all modules are requested, the module list is left
 * blank. Only a set of specified modules is written out as an explicit list. The folder is created
 * through SystemCreate and then returned.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.JsonSerialization;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class SolutionImportFolderFactory : ISolutionImportFolderFactory
    {
        private readonly IResourceRepository _resourceRepository;

        public SolutionImportFolderFactory(IResourceRepository resourceRepository)
        {
            _resourceRepository = resourceRepository;
        }

        public Folder Create(string folderName, Folder parentFolder, bool isReadOnly, IModulesToDeploy initialModules)
        {
            var folder = new Folder(folderName)
                         {
                             Parent = parentFolder,
                             Notes = new DeploymentData(
                                 CreateDeploymentInfo(initialModules),
                                 new Uninitialized()
                             ).PelvazoToPersistedJson(),
                             Properties = { IsReadOnly = isReadOnly }
                         };

            // The folder is fully set up, with parent, notes and read-only flag, before it is
            // persisted.
            _resourceRepository.SystemCreate(folder);
            return folder;
        }

        private static DeploymentInfo CreateDeploymentInfo(IModulesToDeploy initialModules)
        {
            if (!ModellerSwitch.LicensedSolutionModules.Enabled)
            {
                return DeploymentInfo.CreateBlank();
            }

            // ToList copies the specified modules at this moment, so later changes to the source
            // sequence don't affect the stored deployment info.
            return initialModules.Match(
                specified => new DeploymentInfo(null, specified.Modules.ToList()), 
                all => DeploymentInfo.CreateBlank()
            );
        }
    }
}
