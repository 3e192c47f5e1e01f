/*
 * Lists the folders found under a model resource as folder view models.
 */
namespace ObmeDor.UI.Models;

using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

[SingleInstance(As = new[] { typeof(IModelFolderViewModelsFactory) })]
public class ModelFolderViewModelsFactory : IModelFolderViewModelsFactory
{
    private readonly IInsecureResourceService insecureResourceService;

    public ModelFolderViewModelsFactory(IInsecureResourceService insecureResourceService)
    {
        this.insecureResourceService = insecureResourceService;
    }

    // Searches the descendant resource properties of the model's id, keeping only those of the
    // Folder resource type. It then wraps each match in a ModelFolderViewModel. The wrapping is
    // deferred until the result is enumerated.
    public IEnumerable<ModelFolderViewModel> Create(IModelResource modelResource) =>
        insecureResourceService
            .SearchDescendantResourceProperties(modelResource.Id, new CachedResourceTypeFilter<Folder>())
            .Select(CreateModelFolderViewModel);

    private static ModelFolderViewModel CreateModelFolderViewModel(ResourceProperties properties)
    {
        return new ModelFolderViewModel(properties);
    }
}
