/*
 * Shrinks a transcript's prior turns with a pluggable strategy and appends the current turn
 * unchanged. It also evicts from the tool-result cache each call id whose tool request the
 * strategy left out.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Copilot;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Copilot;

[SingleInstance(As = [typeof(IConversationCompactor)])]
public class ConversationCompactor : IConversationCompactor
{
	public ConversationCompactor(IConversationCompactionStrategy strategy, IToolResultCache toolResultCache)
	{
		_strategy = strategy;
		_toolResultCache = toolResultCache;
	}

	public ConversationMessage[] Compact(Transcript transcript)
	{
		ConversationMessage[] compacted = _strategy.Compact(transcript.PriorTurns);
		// This needs both the uncompacted and compacted prior turns. An id is evicted only if no
		// kept message still carries its tool request.
		EvictDroppedToolResults(transcript.PriorTurns, compacted);
		return [.. compacted, .. transcript.CurrentTurn];
	}

	private void EvictDroppedToolResults(IEnumerable<ConversationMessage> prior, ConversationMessage[] compacted)
	{
		HashSet<string> kept = compacted.SelectMany(ToolCallIds).ToHashSet();
		string[] removed = [.. prior.SelectMany(ToolCallIds).Except(kept)];
		foreach (string callId in removed)
			_toolResultCache.Remove(callId);
	}

	/// <summary>
	/// Only tool-request content yields an id; every other content maps to null, and NotNull
	/// filters it out.
	/// </summary>
	private static IEnumerable<string> ToolCallIds(ConversationMessage message) =>
		message.Content.Select(c => c.ContentType == ContentType.ToolRequest ? c.CallId : null)
			.NotNull();

	private IConversationCompactionStrategy _strategy;
	private IToolResultCache _toolResultCache;
}
