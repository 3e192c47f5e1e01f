/*
 * Passes type-to-name and name-to-type binding straight to Json.NET's DefaultSerializationBinder
 * and adds no filtering. CommandSerializationBinder wraps it with its checks.
 */
using System;
using Newtonsoft.Json.Serialization;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    public class UnsafeSerializationBinder : IUnsafeSerializationBinder
    {
        #region Implementation of ISerializationBinder

        /// <summary>
        /// One default binder is held per instance and reused by both methods.
        /// </summary>
        private readonly DefaultSerializationBinder _serializationBinder = new DefaultSerializationBinder();
        public Type BindToType(string assemblyName, string typeName)
        {
            return _serializationBinder.BindToType(assemblyName, typeName);
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            _serializationBinder.BindToName(serializedType, out assemblyName, out typeName);
        }

        #endregion
    }
}
