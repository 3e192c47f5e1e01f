/*
 * A link expression component for a column pinned to one dimension number. The parser builds it
 * from text such as CCE(2), which gives column CCE and number 2.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public class FixedIndexColumnLinkExpressionComponent : ILinkExpressionComponent
    {
        public FixedIndexColumnLinkExpressionComponent(DomainColumnName columnName, uint dimensionNumber)
        {
            ColumnName = columnName;
            DimensionNumber = dimensionNumber;
        }

        public uint DimensionNumber { get; }
        
        public DomainColumnName ColumnName { get; } 
        
        public T Accept<T>(ILinkExpressionComponentVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
