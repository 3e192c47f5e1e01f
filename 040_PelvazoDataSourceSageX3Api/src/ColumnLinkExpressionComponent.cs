/*
 * A link expression component that holds one domain column name. Accept calls the visitor overload
 * for this exact type.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public class ColumnLinkExpressionComponent : ILinkExpressionComponent
    {
        public ColumnLinkExpressionComponent(DomainColumnName columnName)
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
