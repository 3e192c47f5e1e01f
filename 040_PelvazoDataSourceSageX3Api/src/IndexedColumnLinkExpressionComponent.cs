/*
 * A link expression component for a column written as NAME(indice). The parser keeps only the text
 * before (indice) as the column name.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public class IndexedColumnLinkExpressionComponent : ILinkExpressionComponent
    {
        public IndexedColumnLinkExpressionComponent(DomainColumnName columnName)
        {
            ColumnName = columnName;
        }

        public DomainColumnName ColumnName { get; }

        public T Accept<T>(ILinkExpressionComponentVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
