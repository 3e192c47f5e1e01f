/*
 * Keeps chat conversations in memory, keyed first by user id and then by conversation Guid, and is
 * registered as the single IChatMessageRepository. Each session is an immutable record whose
 * Entries list is replaced on every change, never mutated, and writers swap whole records in the
 * concurrent dictionaries. AppendMessages creates a session on first use, which requires a leading
 * user prompt; later calls append to it. CreateBranch rewrites a conversation from a given message
 * onward and stores the previous version under a new id.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Copilot;

[SingleInstance(As = new[] { typeof(IChatMessageRepository) })]
internal class InMemoryChatRepository : IChatMessageRepository
{
    // The outer key is User.UserId and the inner dictionary maps a conversation id to its session.
    // AppendMessages creates the inner dictionaries on demand.
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<Guid, InMemoryChatSession>> _sessions = new();

    public IReadOnlyList<ChatSession> GetUserSessions(User user)
    {
        // Last() gives the latest activity time. A session is never empty, because creation
        // requires a prompt and branching always adds a message. An unknown user yields an empty
        // list.
        return _sessions.Get(user.UserId).EmptyIfNull()
            .Select(s => new ChatSession(s.Key, s.Value.Title, s.Value.Entries.Last().Created, s.Value.Pinned,
                s.Value.ArchivedOn))
            .ToArray();
    }

    public IReadOnlyList<ConversationEntry> GetEntries(User user, Guid conversationId)
    {
        return (_sessions.Get(user.UserId)?.Get(conversationId)?.Entries).NullIf(i => i.Count == 0) ??
               Array.Empty<ConversationEntry>();
    }

    public bool MessageExists(User user, Guid conversationId, string messageId)
    {
        // Returns false rather than throwing when the user or the conversation does not exist.
        return _sessions.TryGetValue(user.UserId, out var userSessions) &&
               userSessions.TryGetValue(conversationId, out var session) &&
               session.Entries.Any(m => m.MessageId == messageId);
    }

    public void AppendMessages(User user, Guid conversationId, IReadOnlyList<ConversationEntry> messages)
    {
        var userSessions = _sessions.GetOrAdd(user.UserId, _ => new ConcurrentDictionary<Guid, InMemoryChatSession>());

        // messages is passed as the factory argument, so the static local functions need no
        // closure. Under contention AddOrUpdate may call a factory more than once, which is
        // harmless because both only build new records.
        userSessions.AddOrUpdate(conversationId, CreateSession, UpdateSession, messages);
        return;

        static InMemoryChatSession CreateSession(Guid sessionId, IReadOnlyList<ConversationEntry> messages)
        {
            // The list pattern requires the first element to be a UserPrompt, so an empty batch
            // also throws.
            if (messages is not [{ ContentType: MessageContentType.UserPrompt } prompt, ..])
                throw new InvalidOperationException("Conversation must start with a user prompt");

            return new InMemoryChatSession(
                Title: prompt.Text.TruncateAndAppendTail(40, "…"),
                Started: prompt.Created,
                Entries: ImmutableList.CreateRange(messages)
            );
        }

        static InMemoryChatSession UpdateSession(Guid sessionId, InMemoryChatSession session,
            IReadOnlyList<ConversationEntry> messages)
        {
            // Later batches are not checked and may start with any kind of entry.
            return session with
            {
                Entries = session.Entries.AddRange(messages),
            };
        }
    }

    public void CreateBranch(User user, Guid conversationId, ConversationEntry message)
    {
        // The indexers throw KeyNotFoundException for an unknown user or conversation, unlike the
        // read methods.
        var userSessions = _sessions[user.UserId];
        InMemoryChatSession original, updated;
        // Repeated until nobody changed the session meanwhile, so a concurrent append is kept.
        do
        {
            original = userSessions[conversationId];
            updated = original with
            {
                Entries = ReplaceAfterMatchingMessageId(original.Entries, message),
            };
        } while (!userSessions.TryUpdate(conversationId, updated, original));

        // The old version is kept as a new, unpinned conversation with a fresh id.
        userSessions[Guid.NewGuid()] = original with
        {
            Pinned = false,
        };
    }

    public void UpdateSessionPin(User user, Guid conversationId, bool pinned)
    {
        // Throws KeyNotFoundException if the user or the conversation is unknown.
        var userSessions = _sessions[user.UserId];
        var session = userSessions[conversationId];
        userSessions[conversationId] = session with
        {
            Pinned = pinned,
        };
    }
    
    private static IImmutableList<ConversationEntry> ReplaceAfterMatchingMessageId(IImmutableList<ConversationEntry> items,
        ConversationEntry message)
    {
        // Example: entries [A,B,C,D] with a message whose id is C. SkipWhile yields [C,D], those
        // entries are removed, and the new C is appended, giving [A,B,C']. If no id matches,
        // nothing is removed and the message is simply appended.
        var toRevoke = items.SkipWhile(m => m.MessageId != message.MessageId);
        return items.RemoveRange(toRevoke).Add(message);
    }

    // Pinned and ArchivedOn sit outside the constructor, so a new session starts unpinned with no
    // ArchivedOn value.
    private record InMemoryChatSession(string Title, DateTime Started, IImmutableList<ConversationEntry> Entries)
    {
        public bool Pinned { get; init; }
        public DateTime? ArchivedOn { get; init; }
    }
}
