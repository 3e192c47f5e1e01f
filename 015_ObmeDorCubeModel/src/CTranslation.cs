using System;

namespace ObmeDor.CubeModel;

/// <summary>
/// The text of a caption or description in one culture.
/// </summary>
public class CTranslation
{
    public CTranslation(CCultureName culture, string value)
    {
        Culture = culture ?? throw new ArgumentNullException(nameof(culture));
        Value = value;
    }

    public CCultureName Culture { get; }
    public string Value { get; }
}
