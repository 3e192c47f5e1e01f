/*
 * Holds an AI function call together with its result object.
 */
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot;

public sealed record CachedToolCall(FunctionCallContent Call, object Result);
