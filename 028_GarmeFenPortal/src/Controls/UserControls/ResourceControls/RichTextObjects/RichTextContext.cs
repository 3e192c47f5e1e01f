/*
 * Holds per-evaluation settings for token evaluators: image URL keys, the rich text object, token
 * context, image embedding and a width cap.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	public class RichTextContext
	{
		public string ViewStateKey;
		public string StatePocketKey;
		public RichTextObject ResourceInstance;
		public Resource TokenContext;
		public bool EmbedImages;
		public int MaxImageWidth;
		public bool SkipExecutedForTokenEvaluation;
	}
}
