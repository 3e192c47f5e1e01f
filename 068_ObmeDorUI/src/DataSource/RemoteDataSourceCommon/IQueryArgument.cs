/*
 * Lets a visitor produce a TOut for a query argument.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon;

public interface IQueryArgument
{
    TOut Accept<TOut>(IQueryArgumentVisitor<TOut> visitor);
}
