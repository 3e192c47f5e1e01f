using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

/// <summary>
/// A module a cube dimension or measure group belongs to (the cube model's own module name; the
/// modeller's security modules are ObmeDor.Core.Security.ModuleName, converted by their text).
/// </summary>
public class ModuleName : CaseInsensitiveTypedString
{
    public ModuleName(string value) : base(value) { }
}
