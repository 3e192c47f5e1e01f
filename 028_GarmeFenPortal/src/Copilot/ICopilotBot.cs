/*
 * Copilot bot contract: a request gets either one complete CopilotBotResponse or a stream of
 * MessagePart items, and each call takes a cancellation token.
 */
using GarmeFen.Core.Copilot.Streaming;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Copilot;

public interface ICopilotBot
{
    Task<CopilotBotResponse> Handle(CopilotBotRequest request, CancellationToken cancellationToken);
    IAsyncEnumerable<MessagePart> StreamHandle(CopilotBotRequest request, CancellationToken cancellationToken);
}
