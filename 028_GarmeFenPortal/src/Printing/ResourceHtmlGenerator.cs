/*
 * Turns a resource's rich text or title into HTML for printing. Each call creates an evaluator
 * tied to the current view state key, with images not embedded and the image width capped at the
 * given width. The evaluator's output is then passed to RichTextPrintHelper together with that
 * same width.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Printing
{
	public class ResourceHtmlGenerator : IResourceHtmlGenerator
	{
		#region Fields

		private readonly IRichTextEvaluatorFactory _richTextEvaluatorFactory;
		private readonly IResourceViewState _resourceViewState;

		#endregion

		#region Constructors

		public ResourceHtmlGenerator(IRichTextEvaluatorFactory richTextEvaluatorFactory, IResourceViewState resourceViewState)
		{
			_richTextEvaluatorFactory = richTextEvaluatorFactory;
			_resourceViewState = resourceViewState;
		}

		#endregion

		#region Methods

		public string GetHtmlFromRichText(RichTextObject richText, Resource richTextContext, Pixels maxWidth)
		{
			// The cast to int truncates a fractional width, so 640.9 pixels caps images at 640.
			return RichTextPrintHelper.EvaluateForPrint(maxWidth, _richTextEvaluatorFactory.CreateForViewState((string)_resourceViewState.ViewStateKey, richText, richTextContext, embedImages: false, maxImageWidth: (int)maxWidth.Value));
		}

		public string GetHtmlFromTitle(IHasTitle titledResource, Pixels maxWidth)
		{
			string viewStateKey = (string)_resourceViewState.ViewStateKey;
			int contentWidth = (int)maxWidth.Value;
			// A null title returns an empty string without creating an evaluator.
			return titledResource.Title != null ? RichTextPrintHelper.EvaluateTitleForPrint(maxWidth, _richTextEvaluatorFactory.CreateForViewState(viewStateKey, titledResource, embedImages: false, maxImageWidth: contentWidth)) : string.Empty;
		}

		#endregion
	}
}
