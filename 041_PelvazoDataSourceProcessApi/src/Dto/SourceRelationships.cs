/*
 * A named relationship between a foreign-key table and a primary-key table, given as an array of
 * mappings that each pair a foreign-side expression with a primary-side expression.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SourceRelationship
    {
        public string Name { get; set; }
        public TableId ForeignKey { get; set; }
        public TableId PrimaryKey { get; set; }
        public SourceRelationshipMapping[] Mappings { get; set; }
    }

    public class SourceRelationshipMapping
    {
        public SourceRelationshipMappingExpression ForeignKey { get; set; }
        public SourceRelationshipMappingExpression PrimaryKey { get; set; }
    }

    /// <summary>
    /// ExpressionType tells which of the three strings below holds the operand.
    /// </summary>
    public class SourceRelationshipMappingExpression
    {
        public SourceRelationshipExpressionType ExpressionType { get; set; }
        public string SourceColumnName { get; set; }
        public string LiteralValue { get; set; }
        public string ParameterName { get; set; }
    }
}
