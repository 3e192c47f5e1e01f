/*
 * Runs KPI and cell-set queries and checks cube access. Each method takes a caller name that C#
 * fills in when omitted.
 */
using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Kpis;
using System.Runtime.CompilerServices;

namespace Pelvazo.Olap.Adomd
{
    public interface IAdomdQueryRunner
    {
        IKpiResult GetKpiResult(
            IKpiMdx mdx,
            [CallerMemberName] string caller = "");

        /// <summary>
        /// Takes the same query type as the data manager's second Execute overload, but without its
        /// details argument.
        /// </summary>
        IPelvazoCellSet GetCellSetResult(IMdx<IPelvazoCellSet> mdx, [CallerMemberName] string caller = "");

        void EnsureCanQueryCube(
            string cubeName,
            [CallerMemberName] string caller = "");

        /// <summary>
        /// Returns the ADOMD CellSet itself rather than an IPelvazoCellSet.
        /// </summary>
        CellSet ExecuteCellSetSafe(string commandText, [CallerMemberName] string caller = "");
    }
}
