/*
 * Lists two preview sources; default(PreviewSource) is Processed, the first member.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal enum PreviewSource
    {
        Processed,
        Preview
    }
}
