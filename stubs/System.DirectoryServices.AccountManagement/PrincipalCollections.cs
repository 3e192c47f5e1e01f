// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): the principals a search or a group yields.
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices.AccountManagement
{
    public class PrincipalSearchResult<T> : IEnumerable<T>, IDisposable
    {
        private readonly IEnumerable<T> _results;

        internal PrincipalSearchResult(IEnumerable<T> results)
        {
            _results = results;
        }

        public IEnumerator<T> GetEnumerator() => _results.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class PrincipalCollection : ICollection<Principal>
    {
        private readonly List<Principal> _principals = new List<Principal>();

        public int Count => _principals.Count;
        public bool IsReadOnly => false;
        /// <summary>
        /// Duplicates are kept here, whereas the real collection throws PrincipalExistsException
        /// when the principal is already a member.
        /// </summary>
        public void Add(Principal principal) => _principals.Add(principal);
        public bool Remove(Principal principal) => _principals.Remove(principal);
        public void Clear() => _principals.Clear();
        public bool Contains(Principal principal) => _principals.Contains(principal);
        public void CopyTo(Principal[] array, int index) => _principals.CopyTo(array, index);
        public IEnumerator<Principal> GetEnumerator() => _principals.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
