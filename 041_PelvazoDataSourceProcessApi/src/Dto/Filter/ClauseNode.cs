/*
 * Filter tree node; NodeType tells whether ClauseGroup or Clause holds its content.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public class ClauseNode<TClause>
    {
        public ClauseNodeType NodeType { get; set; }
        public ClauseGroup <TClause>? ClauseGroup { get; set; }
        public TClause? Clause { get; set; }
    }
}
