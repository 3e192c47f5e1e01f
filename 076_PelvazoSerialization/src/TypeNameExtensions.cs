using System;

namespace Pelvazo.Serialization
{
    /// <summary>
    /// A type's assembly-qualified name without the version, culture and public key token of its assembly (nor of its
    /// generic arguments' assemblies), so a stored type name still resolves after the assembly's version changes.
    /// </summary>
    public static class TypeNameExtensions
    {
        public static string GetAssemblyQualifiedNameWithoutVersionInformation(this Type type) => type.SerializationSafeTypeName();
    }
}
