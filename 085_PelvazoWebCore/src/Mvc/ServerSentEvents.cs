/*
 * Streams an async sequence to an HTTP response as server-sent events, one JSON data message per
 * item. Items are serialized with System.Text.Json using relaxed escaping, null properties omitted
 * and a custom converter, and each is flushed at once so clients see it as soon as it is produced.
 * A failure, including cancellation, is logged and sent as an error event, and a completion event
 * follows if the client is still connected.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Text.Encodings.Web;
using GarmeFen.Core.Resources.Serialization;

namespace Pelvazo.Web.Core.Mvc
{
    public static class ServerSentEvents
    {
        private static readonly JsonSerializerOptions JsonOptions = new()
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new TypedPrimitiveConverter() }
        };

        public static async Task StreamEventsToResponse<T>(this IAsyncEnumerable<T> stream,
            HttpResponseBase response, ILogger logger,
            CancellationToken cancellationToken = default)
        {
            response.ContentType = "text/event-stream";
            response.Headers.Add("Cache-Control", "no-cache");
            response.BufferOutput = false; // disable buffering for streaming

            try
            {
                await foreach (var item in stream.WithCancellation(cancellationToken))
                {
                    await response.Output.WriteAsync($"data:{JsonSerializer.Serialize(item, JsonOptions)}\n\n")
                        .ConfigureAwait(false);
                    await response.FlushAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error streaming events");
                // The message is JSON-serialized so quotes or line breaks in it are escaped and
                // cannot end the data line early.
                await response.Output.WriteAsync($"event:error\ndata:{{\"error\":{JsonSerializer.Serialize(e.Message, JsonOptions)}}}\n\n")
                    .ConfigureAwait(false);
            }
            finally
            {
                if (response.IsClientConnected)
                {
                    response.Write("event:complete\ndata:[DONE]\n\n");
                    await response.FlushAsync().ConfigureAwait(false);
                }
            }
        }
    }
}
