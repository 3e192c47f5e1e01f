/*
 * Visits the two query argument kinds, plain and composite; TOut is covariant.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon;

public interface IQueryArgumentVisitor<out TOut>
{
    TOut Visit(QueryArgument queryArgument);
    TOut Visit(CompositeQueryArgument queryArgument);
}
