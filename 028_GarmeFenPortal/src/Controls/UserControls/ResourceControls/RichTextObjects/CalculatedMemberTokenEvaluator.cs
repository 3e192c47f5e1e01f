/*
 * Renders a calculated-member token in rich text by replacing an HTML node's contents with the
 * member's evaluated value and setting a title tooltip from its HTML-escaped name and description.
 * Evaluate takes one of three routes. If the member already has a valid connection, it is
 * evaluated directly. If the token context is an OLAP resource, the member is re-fetched for write
 * and given that resource's connection. Otherwise the re-fetched member is evaluated once per
 * distinct accessible connection that has applicable filter sets, and the results are joined with
 * commas. Evaluating against a connection assigns that connection onto the member before running
 * PelvazoCalculatedMemberEvaluator.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using HtmlAgilityPack;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Query.Sets;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Olap.Query;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	/// <summary>
	/// Evaluate keeps no state in fields, so one shared instance can serve every call.
	/// </summary>
	[SingleInstance]
	public class CalculatedMemberTokenEvaluator
	{
		/// <summary>
		/// The route is chosen by the member's connection first and the token context's type
		/// second, and the node ends with either a value or a fallback label.
		/// </summary>
		public void Evaluate(HtmlNode node, PelvazoCalculatedMember calculatedMember, RichTextObject resourceInstance, Resource tokenContext)
		{
			List<IFilterProvider> externalFilterProviders = resourceInstance.FilterProviders;

			// Clearing first matters because the last branch builds the result with +=, which
			// would otherwise append to the token's old markup.
			node.InnerHtml = string.Empty;
			// The name and the description are separated by a newline, so a tooltip shows them on
			// two lines.
			node.Attributes.Append("title", EscapedCalculatedMemberName(calculatedMember) + "\n" + EscapedCalculatedMemberDescription(calculatedMember));

			if (calculatedMember.Connection != null && calculatedMember.Connection.IsValid)
			{
				node.InnerHtml = GetCalculatedMemberValue(calculatedMember, externalFilterProviders);
			}
			else if (tokenContext is OlapResource)
			{
				// From here on, the connection is assigned to the instance returned by
				// GetResourceForWrite, not to the one passed in.
				calculatedMember = (PelvazoCalculatedMember)SecureResourceService.Static.GetResourceForWrite(calculatedMember.Id, User.CurrentUser);
				calculatedMember.Connection = ((OlapResource)tokenContext).Connection;
				node.InnerHtml = GetCalculatedMemberValue(calculatedMember, externalFilterProviders);
			}
			else
			{
				//when evaluating the connection tokens, the Rich Text Stashed flag gets reset. Resolve the instance again to treat the calculated member as unevaluated.
				calculatedMember = (PelvazoCalculatedMember)SecureResourceService.Static.GetResourceForWrite(calculatedMember.Id, User.CurrentUser);

				// For a rich text object, each provider that exposes cube connections contributes
				// its own result followed by ", ". For example, results "10" and "20" build "10,
				// 20, ".
				if (tokenContext is RichTextObject)
				{
					foreach (IFilterProvider externalFilterProvider in externalFilterProviders)
					{
						if (externalFilterProvider is IHasCubeConnections connectableFilterProvider)
						{
							string providerValues = GetApplicableFilters(calculatedMember, connectableFilterProvider.AccessibleConnections.Distinct(), externalFilterProviders);
							if (!providerValues.IsNullOrEmpty())
							{
								node.InnerHtml += providerValues + ", ";
							}
						}
					}
				}
				else if (tokenContext is IHasCubeConnections)
				{
					// A context with its own cube connections contributes one joined result, with
					// no trailing separator.
					node.InnerHtml += GetApplicableFilters(calculatedMember, ((IHasCubeConnections) tokenContext).AccessibleConnections.Distinct(), externalFilterProviders);
				}

				// Removes trailing commas and spaces, so "10, 20, " becomes "10, 20". Any commas
				// or spaces at the end of the last value itself are also removed.
				node.InnerHtml = node.InnerHtml.TrimEnd(',', ' ');

				// A rich text object with no filter providers always gets the requires-connection
				// label, replacing anything built above. The empty-filter label is used only when
				// nothing was produced.
				if (tokenContext is RichTextObject && externalFilterProviders.None())
				{
					node.InnerHtml = RichTextObjectText.Label_CalculatedMemberRequiresConnection.FormatWith(EscapedCalculatedMemberName(calculatedMember));
				}
				else if (node.InnerHtml.IsNullOrEmpty())
				{
					node.InnerHtml = RichTextObjectText.Label_EmptyFilter;
				}
			}
		}

		private static string EscapedCalculatedMemberName(PelvazoCalculatedMember calculatedMember)
		{
			return JavaScriptHelper.EscapeForHtml(calculatedMember.Name.Value);
		}

		private static string EscapedCalculatedMemberDescription(PelvazoCalculatedMember calculatedMember)
		{
			return JavaScriptHelper.EscapeForHtml(calculatedMember.Description.Value);
		}

		private static string GetApplicableFilters(PelvazoCalculatedMember calculatedMember, IEnumerable<ICubeConnectionInfo> connections, IReadOnlyList<IFilterProvider> externalFilterProviders)
		{
			// Connections without applicable sets contribute nothing, so when none qualify the
			// result is an empty string rather than a separator.
			return connections.SelectMany(c => GetFilteredValue(calculatedMember, c, externalFilterProviders)).Join(", ");
		}

		private static IEnumerable<string> GetFilteredValue(PelvazoCalculatedMember calculatedMember, ICubeConnectionInfo connection, IReadOnlyList<IFilterProvider> externalFilterProviders)
		{
			// Yields at most one value, and only when some filter for this connection's catalog
			// holds at least one set.
			if (ExternalFilters(connection, externalFilterProviders).Any(filter => filter.Sets.Any()))
			{
				yield return GetCalculatedMemberValue(calculatedMember, connection, externalFilterProviders);
			}
		}

		private static IEnumerable<SetList> ExternalFilters(ICubeConnectionInfo connection, IEnumerable<IFilterProvider> externalFilterProviders)
		{
			// Filters are matched by the connection's DatabaseName, which is passed to each
			// provider as the catalog.
			return externalFilterProviders.SelectMany(p => p.GetFiltersApplicableToCatalog(connection.DatabaseName));
		}

		private static string GetCalculatedMemberValue(PelvazoCalculatedMember calculatedMember, ICubeConnectionInfo connection, IReadOnlyList<IFilterProvider> externalFilterProviders)
		{
			// This changes the shared member's Connection. In a loop over connections, each call
			// overwrites the previous one, so the member is left holding the last connection
			// evaluated.
			calculatedMember.Connection = connection;
			return GetCalculatedMemberValue(calculatedMember, externalFilterProviders);
		}

		private static string GetCalculatedMemberValue(PelvazoCalculatedMember calculatedMember, IReadOnlyList<IFilterProvider> externalFilterProviders)
		{
			return new PelvazoCalculatedMemberEvaluator(calculatedMember).GetValue(externalFilterProviders, true);
		}
	}
}
