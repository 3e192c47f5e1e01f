/*
 * Read-only record pairing a tool call with its result and a cached date kept as a string; the
 * tool result cache's lookup returns it.
 */
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot
{
    public class CachedToolCall
    {
        public CachedToolCall(FunctionCallContent call, FunctionResultContent result, string cachedDate) 
        {
            Call = call;
            Result = result;
            CachedDate = cachedDate;
        }

        public FunctionCallContent Call { get; }
        public FunctionResultContent Result { get; }
        public string CachedDate { get; }
    }
}
