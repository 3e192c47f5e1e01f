/*
 * Memoizes, per distinct name, both the validity check supplied by a subclass and the corrected
 * name produced by the base NameChecker, using two concurrent dictionaries keyed by the name.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Validation
{
    public abstract class CachingNameChecker : NameChecker
    {
        private readonly IDictionary<string, bool> _nameValid = new ConcurrentDictionary<string, bool>();
        private readonly IDictionary<string, string> _validNames = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Key used for a null name, because ConcurrentDictionary rejects null keys; a real name
        /// equal to this text shares the null name's cached results.
        /// </summary>
        private const string NullKey = "5C7EFF8B-9003-4051-B885-EC6BE627E8D5";

        protected CachingNameChecker()
        {
        }

        protected abstract bool ValidateName(string name);


        public sealed override bool IsNameValid(string name)
        {
            return _nameValid.GetOrCreateNew(SafeDictionaryKey(name), () => ValidateName(name));
        }

        public sealed override string GetValidName(string name)
        {
            // Calls base.GetValidName rather than this override, so the cache wraps the base logic
            // instead of recursing into itself.
            return _validNames.GetOrCreateNew(SafeDictionaryKey(name), () => base.GetValidName(name));
        }

        private static string SafeDictionaryKey(string name)
        {
            return name ?? NullKey;
        }
    }
}
