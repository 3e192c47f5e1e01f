/*
 * Gives cube objects that are referenced by unique name an identity based on that name: equality
 * compares unique names with objects of type T, and the hash code is computed from the unique name
 * and cached until UniqueName is set again.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Cryptography;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace Pelvazo.CubeModel
{
    /// <summary>
    /// Base implementation for any pelvazo cube object that can be referenced by
    /// unique name.
    /// </summary>
    /// <typeparam name="T">The type of object this applies to</typeparam>
    [System.Serializable]
    public abstract class PelvazoUniqueNameCubeObject<T> : PelvazoCubeObject, IUniqueNameCubeObject
        where T : class, IUniqueNameCubeObject
    {
        protected PelvazoUniqueNameCubeObject()
        {
        }

        protected PelvazoUniqueNameCubeObject(string uniqueName, string caption, string description)
            : base(caption, description)
        {
            UniqueName = uniqueName;
        }


        /// <inheritdoc />
        public string UniqueName
        {
            get => _uniqueName;
            set
            {
                _uniqueName = value;
                // Clearing the cached hash makes the next GetHashCode call recompute it from the
                // new name.
                _hashCode = 0;
            }
        }

        private string _uniqueName;
        private int _hashCode;

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Only objects of type T with the same unique name are equal; caption and description
            // are not compared.
            return obj.IfIs<T>(o => o.UniqueName == UniqueName);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Zero marks the cache as empty, so the hash is computed lazily on first use.
            if (_hashCode == 0)
            {
                _hashCode = (int)JenkinsHash.GetHashCodeFromString(UniqueName);
            }

            return _hashCode;
        }
    }
}
