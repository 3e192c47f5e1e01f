/*
 * Creates rich text view states from the resource and key alone; the state-pocket variant ignores
 * the pocket key and returns the same result as Create.
 */
using GarmeFen.Portal.ViewStates.RichText;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class RichTextViewStateFactory : IResourceViewStateFactory<RichTextObject>
    {
        public IResourceViewState Create(RichTextObject resource, ViewStateKey viewStateKey)
        {
            return new RichTextViewState(resource, viewStateKey);
        }

        public IResourceViewState CreateForStatePocket(RichTextObject resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            return Create(resource, viewStateKey);
        }
    }
}
