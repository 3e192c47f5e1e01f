/*
 * Checks the session-scoped view state repository over a shared in-memory store and a lock
 * provider that records removed keys. Every Session call builds a new repository for the given id.
 * Anything read back must therefore come from the shared memory store, not from the repository
 * instance.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.ViewStates;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

public class ViewStateTests
{
    private readonly MemoryViewStateRepository _memory = new MemoryViewStateRepository();
    private readonly Locks _locks = new Locks();

    /// <summary>
    /// A fresh wrapper on each call; state lives only in _memory and _locks, which xUnit recreates
    /// for each test.
    /// </summary>
    private ReadOnlySessionViewStateRepository Session(string id) => new ReadOnlySessionViewStateRepository(new SessionId(id), _memory, _locks);

    [Fact]
    public void ViewStateSavedInASessionIsReadBackThereOnly()
    {
        var state = new BrandingSettingsViewState(ViewStateKey.Generate());
        Session("s1").Save("r1", state);

        Assert.Same(state, Session("s1").Load("r1"));
        // The same key under another session id finds nothing, so stored states are scoped by
        // session.
        Assert.Null(Session("s2").Load("r1"));
    }

    [Fact]
    public void ClearDropsOnlyThisSessionsStatesAndDeleteFreesTheLock()
    {
        Session("s1").Save("r1", new BrandingSettingsViewState(ViewStateKey.Generate()));
        Session("s1").Save("r2", new BrandingSettingsViewState(ViewStateKey.Generate()));
        Session("s2").Save("r1", new BrandingSettingsViewState(ViewStateKey.Generate()));

        Session("s1").Delete("r2");
        // Delete passes the key to the lock provider's Remove, which records it here.
        Assert.Equal(new[] { "r2" }, _locks.Removed);
        Assert.Null(Session("s1").Load("r2"));

        Session("s1").Clear();
        Assert.Null(Session("s1").Load("r1"));
        // Clear for s1 leaves s2's state under the same key r1 untouched.
        Assert.NotNull(Session("s2").Load("r1"));
    }

    private class Locks : IViewStateLockProvider
    {
        public readonly List<string> Removed = new List<string>();
        public System.IDisposable GetReadLock(string key) => null;
        public System.IDisposable GetWriteLock(string key) => null;
        public void Remove(string key) => Removed.Add(key);
        public void Dispose() { }
    }
}
