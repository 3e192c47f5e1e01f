/*
 * Removes a module from a model resource and deletes the matching tag from each child resource of
 * the model. Execute removes the module first. It then collects the child resources and the
 * model's available tags that equal the module name ignoring case, and deletes each such tag on
 * each child. No validation runner wraps this command, and Revert does nothing.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class DeleteModelModuleInfoCommand : ICommand
{
    readonly IModelResource _modelResource;
    readonly ITagsModifier _tagsModifier;
    readonly ITagsInfoProvider _tagsInfoProvider;
    readonly IUserResourceService _resourceService;

    public DeleteModelModuleInfoCommand(IModelResource modelResource, ITagsModifier tagsModifier,
        ITagsInfoProvider tagsInfoProvider, IUserResourceService resourceService)
    {
        _modelResource = modelResource;
        _tagsModifier = tagsModifier;
        _tagsInfoProvider = tagsInfoProvider;
        _resourceService = resourceService;
    }

    public string ModuleName { get; set; }

    public void Execute()
    {
        _modelResource.RemoveModule(ModuleName);
        DeleteTagsOnChildren();
    }

    public void Revert() { }

    void DeleteTagsOnChildren()
    {
        // ToList runs the child search once, so it is not repeated for every tag in the outer
        // loop.
        var childResources = _resourceService.SearchChildResources(_modelResource.Id).ToList();

        foreach (var tag in GetTagsToDelete())
        {
            foreach (var resource in childResources)
            {
                _tagsModifier.DeleteTag(tag, resource.Id);
            }
        }
    }

    System.Collections.Generic.IEnumerable<string> GetTagsToDelete()
    {
        // The match ignores case, so module Sales also selects a tag named sales.
        return _tagsInfoProvider.AvailableTags(_modelResource.Properties).Where(tag => tag.EqualsIgnoreCase(ModuleName));
    }
}
