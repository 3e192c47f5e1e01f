/*
 * Views for solution folders: the generic base gives any JSON resource holding
 * ISolutionFolderState the embedded folder icon, and the published view adds nothing. The regular
 * folder view appears in the ribbon and new-resource targets only while the Merge switch is
 * enabled, and the switch is read on each access.
 */
using ObmeDor.Core;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources.View
{
    public abstract class SolutionFolderResourceView<T> : ModellerResourceView<T>
        where T : GarmeFen.Core.Resources.JsonResource<ISolutionFolderState>
    {
        protected override EmbeddedImage EmbeddedIcon(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
        {
            return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.SolutionFolder.svg");
        }
    }

    public class SolutionFolderResourceView : SolutionFolderResourceView<SolutionFolderResource>
    {
        protected override ResourceSelectionDisplayTargets DisplayTargets =>
            ModellerCoreSwitch.Merge.Enabled
                ? ResourceSelectionDisplayTargets.Ribbon | ResourceSelectionDisplayTargets.NewResource
                : ResourceSelectionDisplayTargets.None;
    }

    public class PublishedSolutionFolderResourceView : SolutionFolderResourceView<PublishedSolutionFolderResource>
    {
    }
}
