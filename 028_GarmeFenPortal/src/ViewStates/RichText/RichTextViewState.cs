/*
 * Rich text view state whose constructor builds one RichTextContext from the view state key, using
 * the resource as both the instance and the token context.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates.RichText
{
	public class RichTextViewState: ResourceViewState<RichTextObject>
	{

		public RichTextViewState(RichTextObject resource, ViewStateKey viewStateKey)
			:base(resource, viewStateKey)
		{
			this.Context = new RichTextContext()
			{
				ViewStateKey = viewStateKey,
				ResourceInstance = resource,
				TokenContext = resource
			};
		}

		public RichTextContext Context { get; private set; }
	}
}
