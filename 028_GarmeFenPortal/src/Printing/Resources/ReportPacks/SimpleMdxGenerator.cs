using System;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    /// <summary>
    /// The MDX of a query against one connection, asking for no member properties (unlike the cell
    /// set's <see cref="MdxGenerator"/>, which asks for those its view shows).
    /// </summary>
    public class SimpleMdxGenerator : IMdxGenerator
    {
        private readonly ICubeConnectionInfo _connection;

        public SimpleMdxGenerator(ICubeConnectionInfo connection)
        {
            _connection = connection;
        }

        public IMdx<IPelvazoCellSet> GenerateMdx(AnalysisQuery viewQuery, IPagingRectangle page)
        {
            return viewQuery.GetMdx(_connection, Array.Empty<string>(), page);
        }
    }
}
