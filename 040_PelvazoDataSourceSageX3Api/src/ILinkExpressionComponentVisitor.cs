/*
 * Visitor over the five link expression component classes, with one overload each. A new component
 * class needs a new overload here and in every visitor.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ILinkExpressionComponentVisitor<out TOut>
    {
        TOut Visit(ColumnLinkExpressionComponent component);
        
        TOut Visit(LiteralValueLinkExpressionComponent component);
        
        TOut Visit(IndexedColumnLinkExpressionComponent component);
        
        TOut Visit(IndexedLiteralValueLinkExpressionComponent component);
        
        TOut Visit(FixedIndexColumnLinkExpressionComponent component);
    }
}
