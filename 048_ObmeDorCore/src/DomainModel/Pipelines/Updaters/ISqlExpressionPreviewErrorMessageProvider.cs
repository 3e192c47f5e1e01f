using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// The preview error messages shown when a SQL expression (calculated column, SQL step) is
    /// applied and its preview fails.
    /// </summary>
    public interface ISqlExpressionPreviewErrorMessageProvider : IPreviewErrorMessageProvider
    {
    }
}
