// Stand-in for the legacy Azure AD Graph client (not served): an empty directory. Queries filter nothing out of
// nothing and give one empty page; a directory object belongs to no groups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    public interface IDirectoryObject
    {
        string ObjectId { get; }

        Task<IEnumerable<string>> GetMemberGroupsAsync(bool securityEnabledOnly);
    }

    public interface IGroup : IDirectoryObject
    {
    }

    public interface IGroupFetcher
    {
        IReadOnlyQueryableSet<IDirectoryObject> Members { get; }
    }

    public interface IGroupCollection : IReadOnlyQueryableSet<IGroup>
    {
        IGroup GetByObjectId(string objectId);
    }

    public interface IActiveDirectoryClient
    {
        IReadOnlyQueryableSet<IDirectoryObject> DirectoryObjects { get; }

        IGroupCollection Groups { get; }
    }

    /// <summary>A directory query; running it gives its results page by page.</summary>
    public interface IReadOnlyQueryableSet<TSource>
    {
        Task<IPagedCollection<TSource>> ExecuteAsync();
    }

    public interface IPagedCollection<TElement>
    {
        IReadOnlyList<TElement> CurrentPage { get; }

        bool MorePagesAvailable { get; }

        Task<IPagedCollection<TElement>> GetNextPageAsync();
    }

    /// <summary>The directory of one tenant (service root), read with the access tokens the getter gives.</summary>
    public class ActiveDirectoryClient : IActiveDirectoryClient
    {
        /// <summary>
        /// Neither the service root nor the token getter is ever used, so nothing is fetched. The
        /// Graph client sends each request to the service root with a token from the getter.
        /// </summary>
        public ActiveDirectoryClient(Uri serviceRoot, Func<Task<string>> accessTokenGetter)
        {
            ServiceRoot = serviceRoot ?? throw new ArgumentNullException(nameof(serviceRoot));
            AccessTokenGetter = accessTokenGetter ?? throw new ArgumentNullException(nameof(accessTokenGetter));
        }

        public Uri ServiceRoot { get; }

        public Func<Task<string>> AccessTokenGetter { get; }

        public IReadOnlyQueryableSet<IDirectoryObject> DirectoryObjects { get; } = new QueryableSet<IDirectoryObject>(Array.Empty<IDirectoryObject>());

        public IGroupCollection Groups { get; } = new GroupCollection();

        private class GroupCollection : QueryableSet<IGroup>, IGroupCollection
        {
            public GroupCollection() : base(Array.Empty<IGroup>())
            {
            }

            public IGroup GetByObjectId(string objectId) => new Group(objectId);
        }

        private class Group : IGroup, IGroupFetcher
        {
            public Group(string objectId)
            {
                ObjectId = objectId;
            }

            public string ObjectId { get; }

            public IReadOnlyQueryableSet<IDirectoryObject> Members { get; } = new QueryableSet<IDirectoryObject>(Array.Empty<IDirectoryObject>());

            public Task<IEnumerable<string>> GetMemberGroupsAsync(bool securityEnabledOnly) => Task.FromResult(Enumerable.Empty<string>());
        }
    }

    internal class QueryableSet<T> : IReadOnlyQueryableSet<T>
    {
        public QueryableSet(IReadOnlyList<T> items)
        {
            Items = items;
        }

        public IReadOnlyList<T> Items { get; }

        public Task<IPagedCollection<T>> ExecuteAsync() => Task.FromResult<IPagedCollection<T>>(new SinglePage<T>(Items));
    }

    internal class SinglePage<T> : IPagedCollection<T>
    {
        public SinglePage(IReadOnlyList<T> items)
        {
            CurrentPage = items;
        }

        public IReadOnlyList<T> CurrentPage { get; }

        public bool MorePagesAvailable => false;

        public Task<IPagedCollection<T>> GetNextPageAsync() => Task.FromResult<IPagedCollection<T>>(null);
    }
}

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Extensions
{
    public static class QueryableSetExtensions
    {
        /// <summary>Narrows a directory query to the items matching the predicate.</summary>
        public static IReadOnlyQueryableSet<T> Where<T>(this IReadOnlyQueryableSet<T> source, Expression<Func<T, bool>> predicate)
        {
            var items = source is QueryableSet<T> set ? set.Items : Array.Empty<T>();
            // The predicate is compiled and run in memory over this stub's list, and any other
            // kind of set gives nothing. The Graph client instead turns the expression into a
            // filter sent to the service.
            return new QueryableSet<T>(items.Where(predicate.Compile()).ToList());
        }
    }
}
