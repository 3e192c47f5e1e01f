/*
 * Returns rich text as HTML: Index applies the query-string filter, then evaluates the rich text
 * and returns it with the text/html content type, from an action marked to start a new view state.
 */
using System.Web.Mvc;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	[ResourceController]
	public class RichTextController : Controller
	{
		private readonly IRichTextEvaluator _richTextEvaluator;
		private readonly IQueryStringFilterer _queryStringFilterer;

		public RichTextController(IRichTextEvaluator richTextEvaluator, IQueryStringFilterer queryStringFilterer)
		{
			_richTextEvaluator = richTextEvaluator;
			_queryStringFilterer = queryStringFilterer;
		}

		[PelvazoRoute(AllowViewer = true, OrganizationRoute = true)]
		[CreateNewViewState]
		public ContentResult Index(string filter)
		{
			_queryStringFilterer.SetFilter(filter);
			return Content(_richTextEvaluator.Evaluate(), "text/html");
		}
	}
}
