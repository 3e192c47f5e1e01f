/*
 * Contract for link expression components, which are dispatched by type through Accept and a
 * visitor.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ILinkExpressionComponent
    {
        T Accept<T>(ILinkExpressionComponentVisitor<T> visitor);
    }
}
