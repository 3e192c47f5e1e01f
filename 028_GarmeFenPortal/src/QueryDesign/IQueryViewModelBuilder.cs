using GarmeFen.Core;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.Themes;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.QueryDesign
{
	/// <summary>
	/// Builds the view models that the query design screens use.
	/// </summary>
	public interface IQueryViewModelBuilder
	{
		/// <summary>Gets the view model for the query and filters containers, used for query design.</summary>
		QueryViewModel QueryModel(QueryDesignState queryDesign, IThemeManager themeManager, string statePocketKey);

		/// <summary>Gets the query view model for a <see cref="IQueryPart"/></summary>
		/// <param name="queryPart">The query part to visualize</param>
		/// <param name="themeManager">The theme to use</param>
		QueryPartViewModel QueryPartModel(PlaceholderHelper placeholderHelper, IQueryPart queryPart, IThemeManager themeManager);

		/// <summary>Gets the query view model for a specific <see cref="TemplateInstanceInfo">TemplateInstance</see>.</summary>
		/// <param name="templateEditorStatePocketKey">The state pocket key to use for the template editor.</param>
		/// <param name="template">The template to work with</param>
		/// <param name="themeManager">The theme to use</param>
		QueryFunctionViewModel TemplateInstanceModel(string templateEditorStatePocketKey, TemplateInstanceInfo template, IThemeManager themeManager);
	}
}
