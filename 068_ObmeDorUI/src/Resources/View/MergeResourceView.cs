/*
 * View for merge resources: it is offered in no resource-selection targets and uses the Merge icon
 * name and an embedded SVG.
 */
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources.View
{
    public class MergeResourceView : ModellerResourceView<MergeResource>
    {
        protected override ResourceSelectionDisplayTargets DisplayTargets => ResourceSelectionDisplayTargets.None;

        protected override EmbeddedImage EmbeddedIcon(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
        {
            // GetType().Assembly uses the runtime type's assembly, so a subclass in another
            // assembly would look for the image there.
            return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.Merge.svg");
        }

        public override IconName IconName(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
        {
            return IconNames.Merge;
        }
    }
}
