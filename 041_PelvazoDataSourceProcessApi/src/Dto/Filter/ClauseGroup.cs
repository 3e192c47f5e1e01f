/*
 * Filter tree node: child nodes joined by one operator given as a string.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public class ClauseGroup<TClause>
    {
        public List<ClauseNode<TClause>> ChildNodes { get; set; }

        public string GroupOperator { get; set; }
    }
}
