/*
 * A data reader that also exposes the reader it wraps, through InnerReader.
 */
using System.Data;

namespace ObmeDor.Warehouse
{
    public interface ICommandCancellingDataReader : IDataReader
    {
        IDataReader InnerReader { get; }
    }
}
