/*
 * Declares exposing an ITableId for preview data.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewTableIdProvider
    {
        ITableId TableId { get; }
    }
}
