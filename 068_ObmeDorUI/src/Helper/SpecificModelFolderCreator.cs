/*
 * Base for folder creators bound to one model resource. Subclasses supply an intra-model id and a
 * default folder name, and CreateFolder passes them with the model resource to the model folder
 * creator's get-or-create call.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper {
    public abstract class SpecificModelFolderCreator
        : ISpecificModelFolderCreator
    {
        protected abstract string IntraModelId { get; }

        protected abstract string DefaultFolderName { get; }

        private IModelFolderCreator _modelFolderCreator;
        private IModelResource _modelResource;

        protected SpecificModelFolderCreator(
            IModelFolderCreator modelFolderCreator,
            IModelResource modelResource)
        {
            _modelFolderCreator = modelFolderCreator;
            _modelResource = modelResource;
        }

        public Folder CreateFolder()
        {
            // The cast throws InvalidCastException if the model resource is not a Resource.
            return _modelFolderCreator.GetOrCreateModelFolder(
                (Resource)_modelResource,
                IntraModelId,
                DefaultFolderName);
        }
    }
}
