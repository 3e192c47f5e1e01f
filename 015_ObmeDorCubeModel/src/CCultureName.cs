using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

/// <summary>
/// Culture name of a translation, such as "en-US"; culture names compare without regard to case.
/// </summary>
public class CCultureName : CaseInsensitiveTypedString
{
    public CCultureName(string value) : base(value) { }
}
