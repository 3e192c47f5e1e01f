using System.Text.Json;
using Microsoft.Extensions.AI;
using Serilog;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// Extensions for convenient _consumption_ of tool call functions, which are ultimately what AI tools are.
/// A `FunctionCallContent` is a chat message that has been sent by the _assistant_ (i.e. the robot) to invoke
/// a function.
/// The RESULT of a function call, where success or failure is displayed, is a `FunctionResultContent` passed within
/// a _user_ chat message of Role = `Tool`.  This is just how the API tells us "messages of this type were sent by the
/// assistant", which is so we know to look for a tool call message.  It's also why you can't just dump _all_ messages to
/// the request API.  The _user_ in this case is us, sending the result of our actions to the underlying model, so that
/// it knows to incorporate that information into its final conversation.
/// </summary>
public static class CopilotToolExtensions
{
    public static T? Argument<T>(this FunctionCallContent call, string name)
    {
        // Only JSON element values are deserialized; a missing name, null arguments or a value of
        // any other runtime type returns the default of T.
        if ((call.Arguments?.TryGetValue(name, out var value) ?? false) && value is JsonElement je)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(je);
            }
            catch (JsonException e)
            {
                Log.Warning(e, "Error parsing JSON argument {ArgumentName} for tool {ToolName}", name, call.Name);
                // The exception is rethrown after logging, so the caller still sees the malformed
                // argument.
                throw;
            }
        }

        return default;
    }
}
