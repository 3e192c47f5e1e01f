/*
 * Builds ResourceLink objects relative to a source resource. CreateLink makes a plain open link,
 * while CreateDrillTarget makes a filtered drill-across link when the target implements
 * IDrillTarget and falls back to CreateLink otherwise. Both end in CreateResourceLink, which adds
 * the path and icon data.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models;

public class ResourceLinkFactory(
    Resource source,
    IResourcePathFactory resourcePathFactory,
    IResourceViewIndex resourceViewIndex
) : IResourceLinkFactory
{
    private Resource _source = source;
    private IResourcePathFactory _resourcePathFactory = resourcePathFactory;
    private IResourceViewIndex _resourceViewIndex = resourceViewIndex;

    public ResourceLink CreateLink(Resource resource) =>
        CreateResourceLink(
            resource,
            resource.Name.Value!,
            ControlText.Label_OpenResource.FormatWith(resource.Name.Value!),
            applyFilters: false
        );

    /// <summary>
    /// Drill targets take their link name from the name the target builds against the source
    /// resource's name, and they set applyFilters to true.
    /// </summary>
    public ResourceLink CreateDrillTarget(Resource target) =>
        target is IDrillTarget dt
            ? CreateResourceLink(
                target,
                dt.BuildDrillResourceName(_source.Name).Value!,
                DrillThroughText.Label_DrillAcrossToResource.FormatWith(target.Name.Value!),
                applyFilters: true
            )
            : CreateLink(target);

    private ResourceLink CreateResourceLink(
        Resource target,
        string drillTargetName,
        string caption,
        bool applyFilters
    )
    {
        var iconPath = _resourceViewIndex[target.ResourceTypeName].IconPath(target.Properties);
        // ResourceType holds the target's runtime class name, not ResourceTypeName, which is used
        // only for the icon lookup.
        return new ResourceLink(
            target.Id,
            target.GetType().Name,
            drillTargetName,
            caption,
            applyFilters,
            _resourcePathFactory.Create(target.Properties).EscapedPath,
            iconPath.IconName(),
            iconPath.CssClass()
        );
    }
}
