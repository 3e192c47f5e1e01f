using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Serializable version of a given static enum
/// </summary>
/// <param name="AssemblyQualifiedName">The type of enum</param>
/// <param name="EnumString">The string value of the enum (<see cref="object.ToString()"/>)</param>
[Serializable]
public record SerializableEnum(string? AssemblyQualifiedName, string? EnumString)
{
    /// <summary>
    /// Creates a new serializable instance from a given enum code
    /// </summary>
    /// <param name="code">The enum to serialize</param>
    /// <returns>The serialized version of <paramref name="code"/></returns>
    public static SerializableEnum Create(Enum code)
        => new SerializableEnum(code.GetType().AssemblyQualifiedName, code.ToString());

    /// <summary>
    /// Parses the given enum string
    /// </summary>
    /// <returns>The given enum</returns>
    /// <exception cref="ArgumentOutOfRangeException">When unable to parse unexpected enum</exception>
    public Enum Parse()
    {
        // Every failure, whether the type lookup returns null, the name is null, or the text names
        // no member, is reported as ArgumentOutOfRangeException so callers handle one exception
        // type.
        try
        {
            // Uses the assembly-qualified name so the enum type resolves from any loaded assembly,
            // not only this one.
            var type = Type.GetType(AssemblyQualifiedName!)!;
            // Enum.Parse also accepts the comma-separated text ToString gives for combined flag
            // values.
            var parsedEnum = Enum.Parse(type, EnumString!);
            return (Enum) parsedEnum;
        }
        catch
        {
            throw new ArgumentOutOfRangeException(EnumString, AssemblyQualifiedName,
                "Unable to parse unexpected type");
        }
    }
}
