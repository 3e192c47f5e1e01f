/*
 * Creates the folder view models for a model resource as a sequence.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models
{
    public interface IModelFolderViewModelsFactory
    {
        IEnumerable<ModelFolderViewModel> Create(IModelResource modelResource);
    }
}
