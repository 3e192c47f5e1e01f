/*
 * Decides whether a resource appears in listings, depending on whether a conflict resource sits
 * above it, and applies this only while the ConflictResource portal switch is enabled.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Conflicts;
using GarmeFen.Portal.Helpers;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts
{
    [SingleInstance(As = new[] { typeof(IResourceVisibilityJudge) })]
    public class ConflictResourceVisibilityJudge : IResourceVisibilityJudge
    {
        private readonly IResourceAncestryService _ancestryService;

        public ConflictResourceVisibilityJudge(IResourceAncestryService ancestryService)
        {
            _ancestryService = ancestryService;
        }

        public bool IsVisible(ResourceProperties resourceProperties)
        {
            // With the switch off, everything is visible. With it on, the first element of the
            // ancestry is skipped and the resource stays visible only if no remaining element has
            // type "ConflictResource". For example, an ancestry of [R, C(ConflictResource), Root]
            // returns false.
            return !PortalSwitch.ConflictResource.Enabled ||
                _ancestryService.AncestryProperties(resourceProperties)
                                .Skip(1)
                                .None(p => p.ResourceType == "ConflictResource");
        }

        public bool ShouldHideDescendants(ResourceProperties properties)
        {
            var parent = _ancestryService.ParentProperties(properties);
            // Only a direct parent counts here, not ancestors further up. A null parent compares
            // as not equal, so the method returns false.
            return PortalSwitch.ConflictResource.Enabled &&
                   (parent?.ResourceType == "ConflictResource");
        }
    }
}
