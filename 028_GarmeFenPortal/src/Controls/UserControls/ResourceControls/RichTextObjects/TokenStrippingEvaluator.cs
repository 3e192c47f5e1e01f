/*
 * Strips a token node for output. It removes any text in the node's class attribute that matches
 * RichTextObject.PelvazoResourceIdRegex, then empties the node's inner HTML, so only the bare
 * tagged element is left.
 */
using Autofac.AttributeExtensions;
using HtmlAgilityPack;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	/// <summary>
	/// Registered as a single instance but not under its implemented interfaces.
	/// </summary>
	[SingleInstance(AsImplementedInterfaces = false)]
	public class TokenStrippingEvaluator : IRichTextTokenEvaluator
	{
		public void Evaluate(HtmlNode pelvazoTokenNode, RichTextContext context)
		{
			RemoveLegacyResourceIdClass(pelvazoTokenNode);
			ClearTokenContents(pelvazoTokenNode);
		}

		private static void RemoveLegacyResourceIdClass(HtmlNode pelvazoTokenNode)
		{
			// The node must already carry a class attribute, because its Value is read and written
			// without a check.
			pelvazoTokenNode.Attributes["class"].Value = RichTextObject.PelvazoResourceIdRegex.Replace(pelvazoTokenNode.Attributes["class"].Value, string.Empty);
		}

		private static void ClearTokenContents(HtmlNode pelvazoTokenNode)
		{
			pelvazoTokenNode.InnerHtml = string.Empty;
		}
	}
}
