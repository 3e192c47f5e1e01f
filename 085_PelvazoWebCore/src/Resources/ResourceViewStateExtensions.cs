/*
 * Builds a CSS id specifier by prefixing "id" to the view state key.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Web.Core.Resources
{
	public static class ResourceViewStateExtensions
	{
		public static string GetCssSpecifier(this IResourceViewState viewState)
		{
			return "id" + (string)(TypedString)viewState.ViewStateKey;
		}
	}
}
