/*
 * WAMP contract for a stored file. FileName, HasFile and ContentHash report the file's name,
 * whether it is present and its content hash. OpenStream and ReadStream both take a buffer size
 * and return a StreamChunk, and that chunk's Guid Id is the same kind of value as the streamId
 * that ReadStream takes.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using System;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Dto;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public interface IStoredFileStreamProxy
    {
        [WampProcedure("IStoredFileStreamProxyFileName")]
        Task<string> FileName(CancellationToken cancellationToken);

        [WampProcedure("IStoredFileStreamProxyHasFile")]
        Task<bool> HasFile(CancellationToken cancellationToken);

        [WampProcedure("IStoredFileStreamProxyContentHash")]
        Task<string> ContentHash(CancellationToken cancellationToken);

        [WampProcedure("IStoredFileStreamProxyOpenStream")]
        Task<StreamChunk> OpenStream(int bufferSize, CancellationToken cancellationToken);

        /// <summary>
        /// A returned chunk whose BytesRead is zero reports EndOfFile as true.
        /// </summary>
        [WampProcedure("IStoredFileStreamProxyReadStream")]
        Task<StreamChunk> ReadStream(Guid streamId, int bufferSize, CancellationToken cancellationToken);
    }
}
