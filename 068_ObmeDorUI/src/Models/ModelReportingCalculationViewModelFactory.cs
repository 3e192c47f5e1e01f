/*
 * Maps a resource's properties to a ModelReportingCalculationViewModel, taking the icon class from
 * the icon provider and the tag list as modules.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Models;

public class ModelReportingCalculationViewModelFactory
{
    private readonly IResourceIconProvider resourceIconProvider;

    public ModelReportingCalculationViewModelFactory(IResourceIconProvider resourceIconProvider)
    {
        this.resourceIconProvider = resourceIconProvider;
    }

    public ModelReportingCalculationViewModel Create(ResourceProperties modelResourceProperties, ResourceProperties resourceProperties, bool isReferenced = false)
    {
        // Referenced resources keep their full folder path. For other resources, the model's
        // path-with-name is replaced by ".", so a resource directly in the model folder gets "."
        // and one in a subfolder gets "." plus the rest of its path. ResourcePath.Separator here
        // is the static member of the type, not the property being set.
        return new ModelReportingCalculationViewModel
        {
            ResourceId = resourceProperties.Id,
            ParentId = resourceProperties.Parent.Id,
            Name = resourceProperties.Name.Value,
            ResourceTypeName = resourceProperties.ResourceType,
            ResourceTypeCssClass = resourceIconProvider.GetIconClass(resourceProperties),
            ResourcePath =  isReferenced ? resourceProperties.FolderPath: 
                (resourceProperties.FolderPath.Replace(modelResourceProperties.FolderPathWithName, ".")).TrimStart(ResourcePath.Separator.ToCharArray()),
            Modules = resourceProperties.TagList,
            IsReferenced = isReferenced
        };
    }
}
