/*
 * One stream chunk holding an Id, a byte count and a data string; EndOfFile is true exactly when
 * BytesRead is zero.
 */
using System;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public class StreamChunk
    {
        public Guid Id { get; set; }
        public int BytesRead { get; set; }
        public string EncodedData { get; set; }
        public bool EndOfFile => BytesRead == 0;
    }
}
