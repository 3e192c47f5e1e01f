/*
 * Renders a named-set token. It sets a title from the escaped name and description, and replaces
 * the node's contents with the escaped text from PelvazoNamedSetEvaluator.GetTop. The filters
 * passed to GetTop are those the rich text object's providers apply to the named set's catalog,
 * and the output is bounded by the injected NamedSetCellLimit.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using HtmlAgilityPack;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Query.Sets;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Helpers;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	[SingleInstance]
	public class NamedSetTokenEvaluator
	{
		private readonly NamedSetCellLimit _namedSetCellLimit;

		public NamedSetTokenEvaluator( NamedSetCellLimit namedSetCellLimit )
		{
			_namedSetCellLimit = namedSetCellLimit;
		}

		public void Evaluate(HtmlNode node, PelvazoNamedSet namedSet, RichTextObject resourceInstance)
		{
			node.Attributes.Append("title", EscapedNamedSetName(namedSet) + "\n" + EscapedCalculatedMemberDescription(namedSet));
			// The filters are read from namedSet.Connection.DatabaseName, so the named set must
			// have a connection. The sequence is lazy and is enumerated only inside GetTop.
			var filter = resourceInstance.FilterProviders.SelectMany( p => p.GetFiltersApplicableToCatalog( namedSet.Connection.DatabaseName ) );
			// The result of GetTop is escaped, so any markup in set members shows as text.
			node.InnerHtml = JavaScriptHelper.EscapeForHtml( PelvazoNamedSetEvaluator.GetTop( namedSet, filter, _namedSetCellLimit ) );
		}

		private static string EscapedNamedSetName(PelvazoNamedSet namedSet)
		{
			return JavaScriptHelper.EscapeForHtml(namedSet.Name.Value);
		}

		/// <summary>
		/// Returns the named set's escaped description, which is the second line of the title.
		/// </summary>
		private static string EscapedCalculatedMemberDescription(PelvazoNamedSet namedSet)
		{
			return JavaScriptHelper.EscapeForHtml(namedSet.Description.Value);
		}
	}
}
