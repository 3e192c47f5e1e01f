/*
 * A resource with a rich text title reference. AddTitleFilterProviders is given a title resource
 * to receive filter providers.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Resources
{
    public interface IHasTitle
    {
        ResourceReference<RichTextObject> Title { get; set; }

        void AddTitleFilterProviders(RichTextObject titleResource);
    }
}
