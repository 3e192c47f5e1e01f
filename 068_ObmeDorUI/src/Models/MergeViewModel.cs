/*
 * Wraps a MergeResource as a view model marked UsedInTypeScript, adding nothing to
 * ResourceViewModel.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class MergeViewModel : ResourceViewModel<MergeResource>
    {
        public MergeViewModel(MergeResource resource) : base(resource)
        {
        }
    }
}
