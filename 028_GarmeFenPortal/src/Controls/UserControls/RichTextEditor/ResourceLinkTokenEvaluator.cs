/*
 * Fills rich-text token nodes with resource links. Evaluate parses the token's reference ids and
 * looks each one up in the current resource's reference storage. It then sets the token's inner
 * HTML either to an anchor pointing at the referenced resource or to a broken-link label. The
 * node's class decides whether the anchor targets the portal or the consumer page.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using HtmlAgilityPack;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects;
using GarmeFen.Portal.Pages;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Helpers;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Controls.UserControls.RichTextEditor
{
	/// <summary>
	/// Registered once and shared under both its own type and the evaluator interface, so it keeps
	/// no per-call state beyond the resolver.
	/// </summary>
	[SingleInstance(As = new[] { typeof (ResourceLinkTokenEvaluator), typeof (IRichTextTokenEvaluator) })]
	public class ResourceLinkTokenEvaluator : IRichTextTokenEvaluator
	{
		private readonly IResourceUrlResolver _resourceUrlResolver;

		public ResourceLinkTokenEvaluator(IResourceUrlResolver resourceUrlResolver)
		{
			_resourceUrlResolver = resourceUrlResolver;
		}

		public void Evaluate(HtmlNode pelvazoTokenNode, RichTextContext context)
		{
			// Every parsed id rewrites the same node's InnerHtml, so when a token holds several
			// ids, the last one decides the result. Ids unknown to the storage come through as
			// null and end up as broken links.
			new RichTextReferenceParser("PelvazoResourceLink")
				.Parse(pelvazoTokenNode)
				.Select(referenceId => context.ResourceInstance.ResourceReferenceStorage.GetOrDefault(referenceId))
				.ForEach(reference => EvaluateResourceLinkToken(pelvazoTokenNode, reference));
		}

		private void EvaluateResourceLinkToken(HtmlNode pelvazoTokenNode, IResourceReference reference)
		{
			// This is a substring test on the class attribute: "token portal-link" selects Portal,
			// and any class without that text selects Viewer.
			var linkType = pelvazoTokenNode.Attributes["class"].Value.Contains("portal-link")
				? ResourceLinkType.Portal
				: ResourceLinkType.Viewer;

			// A null reference and a reference whose resource no longer exists both produce the
			// broken-link markup.
			pelvazoTokenNode.InnerHtml = reference != null && reference.ResourceExists
				? CreateLinkHtml(reference.ResourceForRead, linkType)
				: CreateBrokenLinkHtml();
		}

		private string CreateLinkHtml(Resource resource, ResourceLinkType linkType)
		{
			// The resource name is HTML-escaped before it is inserted as link text. Each element
			// carries uneditable-child.
			return "<a class=\"{0} uneditable-child\" href=\"{1}\" target=\"_blank\"><b class=\"uneditable-child\"><u class=\"uneditable-child\">{2}</u></b></a>"
				.FormatWith(
					"PelvazoResourceLink",
					LinkUrl(resource, linkType),
					resource.Name.Value.EscapeForHtmlInnerText());
		}

		private static string CreateBrokenLinkHtml()
		{
			// Shows the localized broken-link label, with the not-found message as its tooltip.
			return "<span class=\"uneditable-child\" title=\"" + PageText.Message_NotFound + "\">" +
			       RichTextEditorText.Label_BrokenResourceLink + "</span>";
		}

		private string LinkUrl(Resource resource, ResourceLinkType linkType)
		{
			return linkType == ResourceLinkType.Portal ? _resourceUrlResolver.Portal(resource.Properties) : _resourceUrlResolver.ConsumerPage(resource.Properties);
		}
	}
}
