/*
 * Computes the display text of one calculated member by placing it alone on the column axis of a
 * fresh AnalysisQuery, with the caller's external filters attached. GetValue returns empty text
 * when there is no connection or the connection cannot be queried. A formula whose component is
 * the CurrentMembers system template is answered with CurrentMembersBuilder's text rather than a
 * query result. Otherwise ExecuteQuery generates MDX, runs it through an ADOMD data manager and
 * formats cell [0][0] with the member's number format. GetValue then optionally escapes that text
 * for HTML and wraps negative values in a span.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Olap.Mdx;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    public class PelvazoCalculatedMemberEvaluator
    {
        private readonly PelvazoCalculatedMember _pelvazoCalculatedMember;

        public PelvazoCalculatedMemberEvaluator(PelvazoCalculatedMember pelvazoCalculatedMember)
        {
            _pelvazoCalculatedMember = pelvazoCalculatedMember;
        }

        private bool IsCurrentMembersCalculation
        {
            get { return _pelvazoCalculatedMember.Formula.Components.SingleOrDefaultIfMore().IsSystemTemplate(SystemResources.CurrentMembers); }
        }

        public string GetValue(IEnumerable<IFilterProvider> externalFilters, bool asHtml)
        {
            var connection = _pelvazoCalculatedMember.Connection;
            if (null == connection || !connection.CanQuery()) return string.Empty;

            var query = CreateQuery(externalFilters);

            // The CurrentMembers path builds its text from the query's context and does not
            // execute the query.
            if (IsCurrentMembersCalculation)
            {
                return !asHtml
                    ? CurrentMembersText(query)
                    : JavaScriptHelper.EscapeForHtml(CurrentMembersText(query));
            }

            var formattedValue = ExecuteQuery(query);

            // Plain-text requests and members containing micro charts get the formatted value
            // unescaped and without the negative-value span.
            if (!asHtml || _pelvazoCalculatedMember.ContainsMicroCharts) return formattedValue.FormattedValue;

            // The span is added only when the number format asks for red negatives and the value
            // is negative; in every other case the value is just HTML-escaped.
            return !_pelvazoCalculatedMember.NumberFormat.HasRedNegatives || !formattedValue.IsNegative
                ? JavaScriptHelper.EscapeForHtml(formattedValue.FormattedValue)
                : "<span class=\"calc-negative\">" + JavaScriptHelper.EscapeForHtml(formattedValue.FormattedValue) + "</span>";
        }

        private string CurrentMembersText(AnalysisQuery query)
        {
            return
                new CurrentMembersBuilder(query, _pelvazoCalculatedMember.Connection).GetCurrentMembersText(_pelvazoCalculatedMember.Formula.Components.Single() as TypedTemplateInstance, "@Tuple");
        }

        private FormattedNumber ExecuteQuery(AnalysisQuery query)
        {
            CacheableCellSetMdx cacheableCellSetMdx;
            try
            {
                cacheableCellSetMdx = query.GetMdx(_pelvazoCalculatedMember.Connection, Enumerable.Empty<string>(), PagingRectangle.None);
            }
            catch (UnmappedQueryPartException applyContextFlattenedQueryPartException) when (_pelvazoCalculatedMember.PromptOnImport)
            {
                throw new UnmappedQueryPartInReviewableResourceException(applyContextFlattenedQueryPartException, _pelvazoCalculatedMember.ParentId);
            }

            var cellSets = StaticAdomdDataManagerFactory.CreateAdomdDataManager(_pelvazoCalculatedMember.Connection);
            IPelvazoCellSet cellSet;
            try
            {
                cellSet = cellSets.Execute(cacheableCellSetMdx, new CubeQueryDetails(_pelvazoCalculatedMember), "ExecuteQuery");
            }
            catch (OlapException)
            {
                // After an OLAP error, the query's dimensionality is refreshed and diagnosed, and
                // the MDX is regenerated and executed once more. A second failure propagates to
                // the caller.
                query.RefreshDimensionalityAndDiagnose(_pelvazoCalculatedMember.Connection);
                cacheableCellSetMdx = query.GetMdx(_pelvazoCalculatedMember.Connection, Enumerable.Empty<string>(), PagingRectangle.None);
                cellSet = cellSets.Execute(cacheableCellSetMdx, new CubeQueryDetails(_pelvazoCalculatedMember), "ExecuteQuery");
            }

            // Only the first cell is read, because the query holds a single set on a single column
            // axis.
            return new FormattedCell(cellSet.Cells[0][0], _pelvazoCalculatedMember.NumberFormat).Content;
        }

        private AnalysisQuery CreateQuery(IEnumerable<IFilterProvider> externalFilters)
        {
            var query = new AnalysisQuery { Axes = { new Axis(AxisEnum.Columns) } };
            // The calculated member is wrapped in a set container and added without validation, so
            // an invalid member surfaces only when MDX is generated.
            QueryPartBuilder.AddToSetListWithoutValidation(query.Axes[0].Sets, new SetComponentContainerSet(QueryPart.GetInstance(_pelvazoCalculatedMember)));
            query.ExternalFilterProviders.AddRange(externalFilters);

            return query;
        }
    }
}
