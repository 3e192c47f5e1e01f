/*
 * Asks QueryPartIconProvider for the query part's icon within the cube definition and returns that
 * icon's CSS class, or null if there is no icon.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal.Models.QueryParts
{
    [SingleInstance(As = new[] { typeof(IQueryPartSummaryIconProvider) })]
    public class QueryPartSummaryIconProvider : IQueryPartSummaryIconProvider
    {
        public string GetIconClass(ICubeDefinition cubeDefinition, IQueryPart queryPart)
        {
            // Any exception while resolving the icon is swallowed, so a failing lookup yields null
            // instead of a failed summary.
            try
            {
                var iconPath = QueryPartIconProvider.GetIcon(cubeDefinition, queryPart);
                return iconPath?.CssClass();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
