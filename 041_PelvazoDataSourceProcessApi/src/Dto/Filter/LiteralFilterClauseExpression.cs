/*
 * Filter operand holding one SourceValue literal.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public class LiteralFilterClauseExpression
    {
        public SourceValue Value { get; set; }
    }
}
