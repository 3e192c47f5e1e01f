/*
 * Decides whether a query part produces HTML. After unwrapping, a part qualifies if it is an HTML
 * template instance, a resource part, or a formula member with any qualifying component. Otherwise
 * it qualifies when the part it references does, which is checked recursively.
 */
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class HtmlQueryPartDetector
	{
		private readonly IQueryPartReferenceFollower _referenceFollower;

		public HtmlQueryPartDetector(IQueryPartReferenceFollower referenceFollower)
		{
			this._referenceFollower = referenceFollower;
		}

		public bool IsHtmlQueryPart(IQueryPart queryPart, IMdxQuery query)
		{
			var resolved = queryPart.UnwrapSourceCalculation();

			var hasHtmlTemplate = resolved is NumericTemplateInstance { TemplateInstance.IsHtml: true }
			                      || resolved is FormulaMember f && f.Formula.Components.Any(c => IsHtmlQueryPart(c, query));

			return hasHtmlTemplate
			       || resolved is ResourcePart
			       || (resolved != null && IsHtmlQueryPart(this._referenceFollower.FollowReference(resolved, query.QueryParts.ToArray()), query));
		}
	}
}
