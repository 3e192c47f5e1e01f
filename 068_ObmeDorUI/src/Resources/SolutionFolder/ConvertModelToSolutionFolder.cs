/*
 * Moves a model resource under a newly created solution folder when the Merge switch is on.
 * Convert first filters by switch and type, then rejects a model that already sits in a solution
 * folder. It then creates and persists a folder in the model's former place, and finally reparents
 * the model and saves it. The folder has to exist before the model is saved with it as parent.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.SolutionFolder
{
    public class ConvertModelToSolutionFolder : IConvertModelToSolutionFolder
    {
        private readonly IResourceFactory resourceFactory;
        private readonly IPersistenceManager persistenceManager;

        public ConvertModelToSolutionFolder(IResourceFactory resourceFactory, IPersistenceManager persistenceManager)
        {
            this.resourceFactory = resourceFactory;
            this.persistenceManager = persistenceManager;
        }

        public void Convert(Resource resource)
        {
            // A disabled switch or a resource that is not a ModelResource returns quietly instead
            // of throwing.
            if (!ModellerCoreSwitch.Merge.Enabled || !(resource is ModelResource modelResource))
            {
                return;
            }

            // Only the direct parent is checked, so a model whose grandparent is a solution folder
            // still gets wrapped in a new one.
            if (AlreadyASolutionFolder(modelResource))
            {
                throw new Exception("The model is already a part of a Solution Folder");
            }

            var solutionFolderResource = CreateSolutionFolderResource(modelResource);
            UpdateModelResource(modelResource, solutionFolderResource);
        }

        private static bool AlreadyASolutionFolder(ModelResource modelResource)
        {
            return modelResource.Parent is SolutionFolderResource;
        }
        private SolutionFolderResource CreateSolutionFolderResource(ModelResource modelResource)
        {
            var solutionFolder = resourceFactory.Create<SolutionFolderResource>();
            // The folder takes over the model's old parent and time zone, so it appears where the
            // model was.
            solutionFolder.Parent = modelResource.Parent;
            solutionFolder.Data.TimeZoneId = modelResource.Data.TimeZoneId;
            persistenceManager.CreateResource(solutionFolder);
            return solutionFolder;
        }

        private void UpdateModelResource(ModelResource modelResource, SolutionFolderResource solutionFolder)
        {
            // The parent is set only after CreateResource has run for the folder, so the model
            // never points at an unpersisted folder.
            modelResource.Parent = solutionFolder;
            persistenceManager.SaveResource(modelResource, ResourceRevision.Amend);
        }
    }
}
