/*
 * Turns parameterized MDX into runnable text in two stages: cube-level substitution followed by
 * the retired-token check, then the four paging placeholders filled from the page rectangle.
 * PopulateForCaching can be called on its own to get text that does not depend on the page, and
 * Populate runs both stages in that order.
 */
namespace Pelvazo.Olap.Query
{
    using System;
    using System.Text.RegularExpressions;
    using GarmeFen.Core.Resources.DataSources;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.QueryParts;
    using Pelvazo.Text;

    internal class MdxParameterPopulator
    {
        private AnalysisQuery query;
        private ICubeDefinition cubeDefinition;
        private MdxUserParameterPopulator userParameterPopulator;
        private MdxParameterProvider parameters;
        private ICubeConnectionInfo connection;

        public MdxParameterPopulator(AnalysisQuery query, ICubeDefinition cubeDefinition, MdxUserParameterPopulator userParameterPopulator, MdxParameterProvider parameters, ICubeConnectionInfo connection)
        {
            this.query = query;
            this.cubeDefinition = cubeDefinition;
            this.userParameterPopulator = userParameterPopulator;
            this.parameters = parameters;
            this.connection = connection;
        }

        public string Populate(string parameterizedMdx, IPagingRectangle page)
        {
            string result = parameterizedMdx;
            result = this.PopulateForCaching(result);
            // Paging values go in last, so everything before this step is the same for every page
            // of one query.
            result = this.PopulatePagingParameters(result, page);
            return result;
        }

        public string PopulateForCaching(string mdxQuery)
        {
            // A new DomGenerator is built on each call from the stored cube definition, query and
            // connection. Its substitution runs before the user-token check, so that check also
            // sees any text it inserts.
            mdxQuery = new DomGenerator(this.cubeDefinition, this.query, this.connection).SubstituteParameterizedMdx(mdxQuery);

            mdxQuery = this.userParameterPopulator.Populate(mdxQuery);

            return mdxQuery;
        }

        /// <summary>
        /// Built once for the type from the paging parameter definitions and shared by all
        /// instances.
        /// </summary>
        private static readonly Regex ColumnStartRegex = MdxParameter.ColumnStart.CreateReplaceRegex();

        private static readonly Regex ColumnCountRegex = MdxParameter.ColumnCount.CreateReplaceRegex();

        private static readonly Regex RowStartRegex = MdxParameter.RowStart.CreateReplaceRegex();

        private static readonly Regex RowCountRegex = MdxParameter.RowCount.CreateReplaceRegex();

        public string PopulatePagingParameters(string parameterizedMdx, IPagingRectangle page)
        {
            string substitutedMdx = parameterizedMdx;

            // The lambda runs once per match and writes the provider's value for this page through
            // ToPlainString. Text without the placeholder passes through unchanged.
            substitutedMdx = ColumnStartRegex.Replace(substitutedMdx, match => this.parameters.GetColumnStart(page).ToPlainString());
            substitutedMdx = ColumnCountRegex.Replace(substitutedMdx, match => this.parameters.GetColumnCount(page).ToPlainString());

            substitutedMdx = RowStartRegex.Replace(substitutedMdx, match => this.parameters.GetRowStart(page).ToPlainString());
            substitutedMdx = RowCountRegex.Replace(substitutedMdx, match => this.parameters.GetRowCount(page).ToPlainString());

            return substitutedMdx;
        }
    }
}
