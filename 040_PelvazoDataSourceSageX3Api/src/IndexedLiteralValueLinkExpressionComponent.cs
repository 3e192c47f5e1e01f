/*
 * A link expression component for text such as indice+3. Offset holds the number after the plus
 * sign, and IndexedColumnName holds the column the parser linked it to.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public class IndexedLiteralValueLinkExpressionComponent : ILinkExpressionComponent
    {
        public IndexedLiteralValueLinkExpressionComponent(int offset, DomainColumnName indexedColumnName)
        {
            Offset = offset;
            IndexedColumnName = indexedColumnName;
        }

        public int Offset { get; }

        public DomainColumnName IndexedColumnName { get; }

        public T Accept<T>(ILinkExpressionComponentVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
