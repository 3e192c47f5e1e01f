/*
 * Rewrites an image token's HTML node. It sets a title from the escaped image name, sets width and
 * height (honouring sizes already on the node and a maximum width), and points src at the image.
 * The src is a "cid:" reference built from the image id's hex form when images are embedded.
 * Otherwise it is a content URL that carries the view-state key, else the state-pocket key, else
 * neither, in that order of preference.
 */
using Autofac.AttributeExtensions;
using HtmlAgilityPack;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Blobs;
using Pelvazo.Helpers;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	/// <summary>
	/// The URL helper is injected, so one instance is created per lifetime scope.
	/// </summary>
	[InstancePerLifetimeScope]
	public class ImageBlobTokenEvaluator
	{
		private readonly IResourceContentUrlHelper _resourceContentUrlHelper;

		public ImageBlobTokenEvaluator( GarmeFen.Portal.Helpers.IResourceContentUrlHelper resourceContentUrlHelper )
		{
			_resourceContentUrlHelper = resourceContentUrlHelper;
		}

		public void Evaluate(HtmlNode node, RichTextContext context, ImageBlob image)
		{
			node.Attributes.Append("title", EscapedImageBlobName(image));
			// HtmlAgilityPack's Append adds an attribute rather than replacing one, so the old src
			// is removed first to leave a single src.
			node.Attributes.Remove("src");

			SetDimensionAttributes(node, context, image);

			// EmbedImages takes precedence over both keys, and a non-empty view-state key takes
			// precedence over the state-pocket key.
			string url = context.EmbedImages
				? "cid:" + image.Id.ToHexString()
				: context.ViewStateKey.IsNotEmpty()
					? _resourceContentUrlHelper.GetContentUrlWithViewStateKey(context.ViewStateKey, image.Id)
					: context.StatePocketKey.IsNotEmpty()
						? _resourceContentUrlHelper.GetContentUrlWithStatePocketKey(context.StatePocketKey, image.Id)
						: _resourceContentUrlHelper.GetContentUrl(image.Id);

			node.Attributes.Append("src", url);
		}

		private static void SetDimensionAttributes(HtmlNode node, RichTextContext context, ImageBlob image)
		{
			// Sizes already on the node win over the image's own size; when the width is capped,
			// the height is scaled to keep the aspect ratio. Example: width 800, height 600, cap 500
			// gives 500 by 375.
			int width = node.GetAttributeValue("width", image.GetSize().Width);
			int height = node.GetAttributeValue("height", image.GetSize().Height);

			// A MaxImageWidth of zero or less disables the cap, and both sizes are kept as they
			// are.
			if (context.MaxImageWidth > 0)
			{
				if (width > context.MaxImageWidth)
				{
					// The product is computed in long so that height times the cap cannot overflow
					// int before the division; the result is truncated toward zero.
					height = (int)((long)height * context.MaxImageWidth / width);
				}

				width = System.Math.Min(context.MaxImageWidth, width);
			}

			node.SetAttributeValue("width", width.ToPlainString());
			node.SetAttributeValue("height", height.ToPlainString());
		}

		private static string EscapedImageBlobName(ImageBlob image)
		{
			return JavaScriptHelper.EscapeForHtml(image.Name.Value);
		}
	}
}
